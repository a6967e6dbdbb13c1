/*
 * Holds one row of the first store report table for a load day: Rmcode and description, three
 * sizes, Tables, and required, per-nesting and issued sheet counts, all nullable decimals rather
 * than whole numbers, plus remarks.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ConsolidatedStoreReportTable1
    {
        public int StoreReportTable1Identity { get; set; }
        public string Rmcode { get; set; }
        public string Rmdescription { get; set; }
        public string Size1 { get; set; }
        public string Size2 { get; set; }
        public string Size3 { get; set; }
        public int? Tables { get; set; }
        public decimal? NumberOfSheetsRequiredinNumbers { get; set; }
        public decimal? NumberOfSheetsPerNesting { get; set; }
        public decimal? NumberOfSheetsIssued { get; set; }
        public string Remarks { get; set; }
        public string LoadDay { get; set; }
    }
}
