/*
 * Extends MRPLoadDayList's three columns with a non-nullable int identity, which defaults to 0,
 * and a LoadDay string.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MrpconsolidatedLoadDayList
    {
        public int LoadDayListIdentity { get; set; }
        public string Poitemcode { get; set; }
        public string Itemdescription { get; set; }
        public int? PodeliveryQty { get; set; }
        public string LoadDay { get; set; }
    }
}
