/*
 * Same two-field shape as NestingItemCodeList, but the count is named Qty.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class NestingItemcodeDetails
    {
        public string Itemcode { get; set; }
        public int? Qty { get; set; }
    }
}
