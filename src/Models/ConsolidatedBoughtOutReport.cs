/*
 * Holds the BoughtOutReport columns under Pascal-cased names, plus an integer identity and a
 * LoadDay string that tags each row.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ConsolidatedBoughtOutReport
    {
        public int BoughtOutReportIdentity { get; set; }
        public string Itemcode { get; set; }
        public string Description { get; set; }
        public int? Lc1 { get; set; }
        public string Lc2 { get; set; }
        public int? FinalQty { get; set; }
        public string LoadDay { get; set; }
    }
}
