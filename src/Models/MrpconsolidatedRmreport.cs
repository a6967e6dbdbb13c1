/*
 * Mirrors MRPRMConsolidation's columns with the same types and adds an int identity and a LoadDay
 * string. Several names differ from that class only in letter case, such as Rmcode, Tables, Suom
 * and Rms2.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MrpconsolidatedRmreport
    {
        public int RmreportIdentity { get; set; }
        public string Rmcode { get; set; }
        public string Rmdescription { get; set; }
        public string Size1 { get; set; }
        public string Size2 { get; set; }
        public string Size3 { get; set; }
        public int? Tables { get; set; }
        public int? ScrapPercent { get; set; }
        public int? Qty { get; set; }
        public string Suom { get; set; }
        public decimal? Table1OrTable2 { get; set; }
        public decimal? AddPercent { get; set; }
        public decimal? Total { get; set; }
        public decimal? TotalwithQty { get; set; }
        public string Rms2 { get; set; }
        public string Rms3 { get; set; }
        public decimal? InMetres { get; set; }
        /// <summary>
        /// This is one decimal here, while MrpconsolidatedStoreReportTable1 and Table2 carry
        /// NumberOfSheetsRequiredinNumbers and LengthRequiredinMetre as separate columns.
        /// </summary>
        public decimal? NumberOfSheetsOrLengthRequired { get; set; }
        public string LoadDay { get; set; }
        public string Itemcode { get; set; }
    }
}
