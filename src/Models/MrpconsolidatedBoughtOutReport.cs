/*
 * Stores one bought-out report row tagged by a LoadDay string; Lc1 is a nullable int, while Lc2 is
 * a string.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MrpconsolidatedBoughtOutReport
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
