/*
 * Matches ConsolidatedStoreReportTable1 except that the required and per-nesting sheet counts give
 * way to a single LengthRequiredinMetre decimal; NumberOfSheetsIssued, remarks and LoadDay remain.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ConsolidatedStoreReportTable2
    {
        public int StoreReportTable2Identity { get; set; }
        public string Rmcode { get; set; }
        public string Rmdescription { get; set; }
        public string Size1 { get; set; }
        public string Size2 { get; set; }
        public string Size3 { get; set; }
        public int? Tables { get; set; }
        public decimal? LengthRequiredinMetre { get; set; }
        public decimal? NumberOfSheetsIssued { get; set; }
        public string Remarks { get; set; }
        public string LoadDay { get; set; }
    }
}
