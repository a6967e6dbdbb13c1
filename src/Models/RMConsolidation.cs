/*
 * Holds a raw material's code, description and three text sizes beside a mix of int? and decimal?
 * figures, all plain settable properties. Nothing here computes Total, TotalwithQty or the other
 * decimals from one another, so each one is only as consistent as the code that sets it.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class RMConsolidation
    {
        public string RMCode { get; set; }
        public string RMDescription { get; set; }
        public string Size1 { get; set; }
        public string Size2 { get; set; }
        public string Size3 { get; set; }
        public int? tables { get; set; }
        public int? ScrapPercent { get; set; }
        public int? Qty { get; set; }
        public string SUOM { get; set; }
        /// <summary>
        /// decimal? keeps exact base-ten values, unlike double, and may also be null.
        /// </summary>
        public decimal? Table1OrTable2 { get; set; }
        public decimal? AddPercent { get; set; }
        public decimal? Total { get; set; }
        public decimal? TotalwithQty { get; set; }
        public string RMS2 { get; set; }
        public string RMS3 { get; set; }
        public decimal? InMetres { get; set; }
        public decimal? NumberOfSheetsOrLengthRequired { get; set; }
    }
}
