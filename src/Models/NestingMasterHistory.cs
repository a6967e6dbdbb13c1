/*
 * Carries the same columns and types as NestingMaster plus a non-nullable NestingMasterIdentity,
 * which starts at 0 on a new instance.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class NestingMasterHistory
    {
        /// <summary>
        /// This is the only member that NestingMaster does not have.
        /// </summary>
        public int NestingMasterIdentity { get; set; }
        public string ItemcodewithNestingnum { get; set; }
        public string PlanningLoadDay { get; set; }
        public string Potype { get; set; }
        public string Process1 { get; set; }
        public string Process2 { get; set; }
        public string Itemcode { get; set; }
        public string Itemdescription { get; set; }
        public string Rmcode { get; set; }
        public string Rmdescription { get; set; }
        public int? Qty { get; set; }
        public string BatchOrIndividual { get; set; }
        public string Nestingnumber { get; set; }
        public int? Fy { get; set; }
        public int? LoadDay { get; set; }
        public string S1ofRm { get; set; }
        public string Material { get; set; }
        public string Nestingno { get; set; }
        public int? NestingQty { get; set; }
        public int? ProcessQty { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
        /// <summary>
        /// StartPosition, EndPosition and Printflag come after the audit fields here but before
        /// them in NestingMaster, so any copy by position rather than by name has to allow for the
        /// shift.
        /// </summary>
        public int? StartPosition { get; set; }
        public int? EndPosition { get; set; }
        public int? Printflag { get; set; }
    }
}
