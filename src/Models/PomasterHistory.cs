/*
 * Holds one Pomaster row's values plus a leading non-nullable PomasterIdentity. Like Pomaster it
 * has no logic, so every column, including Status, has to be set member by member.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class PomasterHistory
    {
        /// <summary>
        /// New instances start at 0. OpenPomasterHistory shares this name but has a different set
        /// of columns.
        /// </summary>
        public int PomasterIdentity { get; set; }
        public string PowithItemCode { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCode { get; set; }
        public string Ponumber { get; set; }
        public DateTime? Podate { get; set; }
        public DateTime? PomodifiedDate { get; set; }
        public string Potype { get; set; }
        public string PoscanedImage { get; set; }
        public string Hsncode { get; set; }
        /// <summary>
        /// The columns follow Pomaster's, in the same order, after PomasterIdentity.
        /// </summary>
        public string SalesOrderNumber { get; set; }
        public string Poitemcode { get; set; }
        public string ItemcodeforLoading { get; set; }
        public string Itemdescription { get; set; }
        public string RevisionLevel { get; set; }
        public decimal? UnitCostorBasicPrice { get; set; }
        public DateTime? PodeliveryDate { get; set; }
        /// <summary>
        /// PodeliveryQty and DispatchedQty are nullable ints, so a partly filled row keeps null,
        /// not 0, in any quantity left unset.
        /// </summary>
        public int? PodeliveryQty { get; set; }
        public decimal? TotalSalePrice { get; set; }
        public int? Uom { get; set; }
        public int? Suom { get; set; }
        public string TaxSet { get; set; }
        public string TaxClass { get; set; }
        public string FullAddress { get; set; }
        public DateTime? RealisticDeliveryDate { get; set; }
        public string Comments { get; set; }
        public string CustomerServiceLoadDay { get; set; }
        public string PlanningLoadDay { get; set; }
        public string Ageing { get; set; }
        public DateTime? TornerenInvoiceDate { get; set; }
        public int? DispatchedQty { get; set; }
        public string Dispatch100PercentorPartial { get; set; }
        public string Cot { get; set; }
        /// <summary>
        /// LiveorRetired is free text; nothing here limits it to two values.
        /// </summary>
        public string LiveorRetired { get; set; }
        public string Remarks { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
        /// <summary>
        /// Status comes last here, as in Pomaster, and like every column apart from the identity it
        /// is nullable, so leaving it unset gives null.
        /// </summary>
        public string Status { get; set; }
    }
}
