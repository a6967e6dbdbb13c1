/*
 * Carries one bought-out report row: item code, description, the lc1 and lc2 values and a nullable
 * final quantity.
 */
namespace Industries_WebApi.Models
{
    public class BoughtOutReport
    {
        public string Itemcode { get; set; }
        public string description { get; set; }
        public int? lc1 { get; set; }
        public string lc2 { get; set; }
        public int? FinalQty { get; set; }
    }
}
