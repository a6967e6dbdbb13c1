/*
 * Counterpart of StoreReportTable1 that replaces the required and per-nesting sheet counts with
 * LengthRequiredinMetre, while keeping NumberOfSheetsIssued and Remarks.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class StoreReportTable2
    {
        public string RMCode { get; set; }
        public string RMDescription { get; set; }
        public string size1 { get; set; }
        public string size2 { get; set; }
        public string size3 { get; set; }
        public int? tables { get; set; }
        public decimal? LengthRequiredinMetre { get; set; }
        public decimal? NumberOfSheetsIssued { get; set; }
        public string Remarks { get; set; }
    }
}
