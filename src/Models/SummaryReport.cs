/*
 * Item summary row that has ProcessList's code, description, lc1, lc2 and FinalQty plus a separate
 * Qty, but no process slots.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class SummaryReport
    {
        public string Itemcode { get; set; }
        public string description { get; set; }
        public int? lc1 { get; set; }
        public string lc2 { get; set; }
        public int? Qty { get; set; }
        public int? FinalQty { get; set; }
    }
}
