/*
 * Has the columns of MrpconsolidatedBoughtOutReport plus a nullable Qty beside FinalQty; the class
 * holds both values without computing either.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MrpconsolidatedSummaryReport
    {
        public int SummaryReportIdentity { get; set; }
        public string Itemcode { get; set; }
        public string Description { get; set; }
        public int? Lc1 { get; set; }
        public string Lc2 { get; set; }
        public int? Qty { get; set; }
        public int? FinalQty { get; set; }
        public string LoadDay { get; set; }
    }
}
