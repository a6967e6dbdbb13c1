/*
 * Carries an item code, a description and an optional delivery quantity, with no logic.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class DummyLoadDayList
    {
        public string ItemcodeforLoading { get; set; }
        public string ITEMDESCRIPTION { get; set; }
        public int? DeliveryQty { get; set; }
    }
}
