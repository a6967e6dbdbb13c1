/*
 * Holds one open PO line. Every member matches one of Pomaster's by name and type, except
 * QtyLoaded and QtyNotLoaded, which Pomaster lacks.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class OpenPomaster
    {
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
        /// <summary>
        /// UnitCostorBasicPrice and TotalSalePrice are independent decimals; no member here
        /// multiplies price by PodeliveryQty.
        /// </summary>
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
        /// QtyLoaded and QtyNotLoaded are stored separately, so nothing here keeps their sum equal
        /// to PodeliveryQty.
        /// </summary>
        public int? QtyLoaded { get; set; }
        public int? QtyNotLoaded { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
