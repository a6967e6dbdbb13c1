/*
 * Holds one load-day row as plain auto-properties with no logic; an unset date or quantity reads
 * null, not DateTime.MinValue or 0.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class LoadDayList
    {
        public string Customername { get; set; }
        public DateTime? PodeliveryDate { get; set; }
        public string Poitemcode { get; set; }
        public string Itemdescription { get; set; }
        public int? PodeliveryQty { get; set; }
        public string Ponumber { get; set; }
    }
}
