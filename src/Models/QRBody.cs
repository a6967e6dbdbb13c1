/*
 * Carries just three text values, Itemcode, Loadday and NestingNo, with no logic or validation.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class QRBody
    {
        public string Itemcode { get; set; }
        public string Loadday { get; set; }
        public string NestingNo { get; set; }
    }
}
