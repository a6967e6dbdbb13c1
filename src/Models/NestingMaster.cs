/*
 * Holds one nesting plan row: planning load day, item and raw-material codes, batch mode, nesting
 * identifiers, quantities, start and end positions, a print flag and audit fields.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class NestingMaster
    {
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
        /// <summary>
        /// Nestingnumber and Nestingno are two separate strings; nothing here keeps them
        /// consistent.
        /// </summary>
        public string Nestingnumber { get; set; }
        public int? Fy { get; set; }
        /// <summary>
        /// LoadDay is a nullable int here, while PlanningLoadDay and the MRP classes' LoadDay are
        /// strings.
        /// </summary>
        public int? LoadDay { get; set; }
        public string S1ofRm { get; set; }
        public string Material { get; set; }
        public string Nestingno { get; set; }
        public int? NestingQty { get; set; }
        public int? ProcessQty { get; set; }
        public int? StartPosition { get; set; }
        public int? EndPosition { get; set; }
        /// <summary>
        /// This is a nullable int, so an unset flag reads null, which is distinct from 0.
        /// </summary>
        public int? Printflag { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
