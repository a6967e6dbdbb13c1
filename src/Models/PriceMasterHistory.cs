/*
 * Same columns, types and order as PriceMaster, preceded by a non-nullable PriceMasterIdentity
 * that starts at 0 on a new instance.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class PriceMasterHistory
    {
        public int PriceMasterIdentity { get; set; }
        public string Itemcode { get; set; }
        public string Description { get; set; }
        public string Referencestandard { get; set; }
        public string EquivalentTornerenItemcode { get; set; }
        public string Customer { get; set; }
        public string CustomerCode { get; set; }
        public string Hsncode { get; set; }
        public string RevisionLevel { get; set; }
        public int? Uom { get; set; }
        public int? Suom { get; set; }
        /// <summary>
        /// This is a nullable decimal, so an unset price reads null rather than 0, and decimal
        /// holds amounts such as 12.35 exactly.
        /// </summary>
        public decimal? BasicPrice { get; set; }
        public string Taxset { get; set; }
        public string Taxclass { get; set; }
        public string FullAddress { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
