/*
 * Row with an identity, an item code, quantities, Level and the two text fields PrevRoot and Root,
 * all as plain properties.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class SacconsolidatedReport
    {
        /// <summary>
        /// This int is not nullable, so an unset identity reads as 0.
        /// </summary>
        public int ConsolidatedReportIdentity { get; set; }
        public string Itemcode { get; set; }
        public int? Qty { get; set; }
        public int? Lc1 { get; set; }
        public string Lc2 { get; set; }
        public int? Level { get; set; }
        public string PrevRoot { get; set; }
        public string Root { get; set; }
        public int? FinalQty { get; set; }
    }
}
