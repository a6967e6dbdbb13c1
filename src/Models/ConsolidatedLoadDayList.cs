/*
 * Holds one load day list row: a nullable PodeliveryDate, the Poitemcode and its description, a
 * nullable PodeliveryQty, the Ponumber and LoadDay; the delivery date is a DateTime while LoadDay
 * is plain text.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ConsolidatedLoadDayList
    {
        public int LoadDayListIdentity { get; set; }
        public DateTime? PodeliveryDate { get; set; }
        public string Poitemcode { get; set; }
        public string Itemdescription { get; set; }
        public int? PodeliveryQty { get; set; }
        public string Ponumber { get; set; }
        public string LoadDay { get; set; }
    }
}
