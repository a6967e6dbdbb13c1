/*
 * Holds one store report row: raw-material code and description, three size strings, a nullable
 * Tables count, three nullable decimal sheet figures, free-text Remarks and a LoadDay string.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MrpconsolidatedStoreReportTable1
    {
        public int StoreReportTable1Identity { get; set; }
        public string Rmcode { get; set; }
        public string Rmdescription { get; set; }
        public string Size1 { get; set; }
        public string Size2 { get; set; }
        public string Size3 { get; set; }
        public int? Tables { get; set; }
        /// <summary>
        /// This is decimal rather than int, so a fractional sheet count such as 2.5 can be stored.
        /// </summary>
        public decimal? NumberOfSheetsRequiredinNumbers { get; set; }
        public decimal? NumberOfSheetsPerNesting { get; set; }
        public decimal? NumberOfSheetsIssued { get; set; }
        public string Remarks { get; set; }
        public string LoadDay { get; set; }
    }
}
