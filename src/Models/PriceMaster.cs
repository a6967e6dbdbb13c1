/*
 * Holds one item price row: item code, description, reference standard, customer, tax and unit
 * fields, a nullable decimal BasicPrice and audit fields.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class PriceMaster
    {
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
        public decimal? BasicPrice { get; set; }
        /// <summary>
        /// These are spelled Taxset and Taxclass, while Pomaster and OpenPomaster use TaxSet and
        /// TaxClass, so case-sensitive name matching will not pair them.
        /// </summary>
        public string Taxset { get; set; }
        public string Taxclass { get; set; }
        public string FullAddress { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
