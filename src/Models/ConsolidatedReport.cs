/*
 * Holds one consolidated report row: item code, Qty, lc1, lc2, Level, PrevRoot, Root, FinalQty,
 * Ponumber and LoadDay; Qty and FinalQty are stored separately and nothing derives one from the
 * other.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ConsolidatedReport
    {
        public int ConsolidatedReportIdentity { get; set; }
        public string Itemcode { get; set; }
        public int? Qty { get; set; }
        public int? Lc1 { get; set; }
        public string Lc2 { get; set; }
        public int? Level { get; set; }
        public string PrevRoot { get; set; }
        public string Root { get; set; }
        public int? FinalQty { get; set; }
        public string Ponumber { get; set; }
        public string LoadDay { get; set; }
    }
}
