/*
 * Holds the same three text keys as QRBody plus two nullable quantities and a base64Str text
 * field, all as plain properties.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class QRData
    {
        public string Itemcode { get; set; }
        public string Loadday { get; set; }
        public string NestingNo { get; set; }
        public int? Qty { get; set; }
        public int? nestingQty { get; set; }
        public string base64Str { get; set; }
    }
}
