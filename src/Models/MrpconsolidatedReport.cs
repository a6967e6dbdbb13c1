/*
 * Stores one consolidated report row with a nullable Level number and Root and PrevRoot strings;
 * this class neither builds nor checks any relation between rows.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MrpconsolidatedReport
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
        public string LoadDay { get; set; }
    }
}
