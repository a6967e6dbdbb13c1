/*
 * Holds one MRP master row: a combined ItemcodeWithLoadday string, customer and item identifiers,
 * a nullable delivery quantity and generation date, and audit fields, with no logic.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class Mrpmaster
    {
        public string ItemcodeWithLoadday { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCode { get; set; }
        public string Poitemcode { get; set; }
        public string ItemcodeforLoading { get; set; }
        public string Itemdescription { get; set; }
        /// <summary>
        /// This is a nullable int here, whereas Pomaster, OpenPomaster and PriceMaster declare
        /// RevisionLevel as a string, so moving a value between them needs a conversion.
        /// </summary>
        public int? RevisionLevel { get; set; }
        public int? PodeliveryQty { get; set; }
        public DateTime? MrpgeneratedDate { get; set; }
        public string LoadDay { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
