/*
 * Repeats OpenPomaster's columns in the same order and with the same types, preceded by an int
 * PomasterIdentity.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class OpenPomasterHistory
    {
        /// <summary>
        /// This is non-nullable, so a new instance starts at 0. PomasterHistory uses the same name,
        /// but nothing here links the two.
        /// </summary>
        public int PomasterIdentity { get; set; }
        public string PowithItemCode { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCode { get; set; }
        public string Ponumber { get; set; }
        public DateTime? Podate { get; set; }
        public string Hsncode { get; set; }
        public string Poitemcode { get; set; }
        public string ItemcodeforLoading { get; set; }
        public string Itemdescription { get; set; }
        public string RevisionLevel { get; set; }
        public decimal? UnitCostorBasicPrice { get; set; }
        public int? PodeliveryQty { get; set; }
        public decimal? TotalSalePrice { get; set; }
        public int? Uom { get; set; }
        public int? Suom { get; set; }
        public string TaxSet { get; set; }
        public string TaxClass { get; set; }
        public string FullAddress { get; set; }
        public string LiveorRetired { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// QtyLoaded and QtyNotLoaded appear here but not in PomasterHistory, so a row of this type
        /// cannot be filled from a PomasterHistory row alone.
        /// </summary>
        public int? QtyLoaded { get; set; }
        public int? QtyNotLoaded { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
