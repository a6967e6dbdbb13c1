/*
 * Store report row for a raw material with three text sizes, a nullable tables count, decimal
 * sheet counts and remarks. Unlike StoreReportTable2, it tracks required and per-nesting sheet
 * numbers rather than a length in metres.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class StoreReportTable1
    {
        public string RMCode { get; set; }
        public string RMDescription { get; set; }
        public string size1 { get; set; }
        public string size2 { get; set; }
        public string size3 { get; set; }
        public int? tables { get; set; }
        public decimal? NumberOfSheetsRequiredinNumbers { get; set; }
        public decimal? NumberOfSheetsPerNesting { get; set; }
        public decimal? NumberOfSheetsIssued { get; set; }
        public string Remarks { get; set; }
    }
}
