/*
 * Holds one raw-material consolidation row: sizes and SUOM are free text, counts are nullable
 * ints, and the amount columns are nullable decimals that this class only stores and never
 * computes.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MRPRMConsolidation
    {
        public string RMCode { get; set; }
        public string RMDescription { get; set; }
        public string Size1 { get; set; }
        public string Size2 { get; set; }
        public string Size3 { get; set; }
        /// <summary>
        /// Named tables in lower case here, while MrpconsolidatedRmreport spells it Tables; SUOM,
        /// RMS2 and RMS3 also differ from that class only in letter case.
        /// </summary>
        public int? tables { get; set; }
        public int? ScrapPercent { get; set; }
        public int? Qty { get; set; }
        public string SUOM { get; set; }
        public decimal? Table1OrTable2 { get; set; }
        public decimal? AddPercent { get; set; }
        public decimal? Total { get; set; }
        public decimal? TotalwithQty { get; set; }
        public string RMS2 { get; set; }
        public string RMS3 { get; set; }
        public decimal? InMetres { get; set; }
        public decimal? NumberOfSheetsOrLengthRequired { get; set; }
        public string Itemcode { get; set; }
    }
}
