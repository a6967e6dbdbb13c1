/*
 * Keeps three of LoadDayList's properties with the same names and types, without the customer,
 * order number and delivery date.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MRPLoadDayList
    {
        public string Poitemcode { get; set; }
        public string Itemdescription { get; set; }
        public int? PodeliveryQty { get; set; }
    }
}
