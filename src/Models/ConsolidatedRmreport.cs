/*
 * Holds one Rmreport row tagged with LoadDay and Itemcode: Rmcode and Rmdescription, three sizes,
 * Tables, ScrapPercent, Qty, Suom and several totals. Tables, ScrapPercent and Qty are nullable
 * ints while AddPercent, Total, TotalwithQty, InMetres and NumberOfSheetsOrLengthRequired are
 * nullable decimals; every value is stored as given, and nothing here computes a total from the
 * others.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ConsolidatedRmreport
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
        public decimal? NumberOfSheetsOrLengthRequired { get; set; }
        public string LoadDay { get; set; }
        public string Itemcode { get; set; }
    }
}
