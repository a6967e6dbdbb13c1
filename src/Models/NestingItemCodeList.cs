/*
 * Pairs an Itemcode string with a nullable FinalQty count.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class NestingItemCodeList
    {
        public string Itemcode { get; set; }
        public int? FinalQty { get; set; }
    }
}
