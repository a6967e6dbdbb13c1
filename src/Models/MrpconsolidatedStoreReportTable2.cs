/*
 * Apart from its identity name, it matches MrpconsolidatedStoreReportTable1 except that the
 * required-sheets and per-nesting columns are replaced by one LengthRequiredinMetre decimal.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MrpconsolidatedStoreReportTable2
    {
        /// <summary>
        /// This is non-nullable, so an unset instance reports 0 rather than null.
        /// </summary>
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
