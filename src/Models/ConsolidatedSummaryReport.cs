/*
 * Holds one summary row for a load day: item code, description, lc1, lc2, and Qty and FinalQty as
 * separate nullable ints.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ConsolidatedSummaryReport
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
