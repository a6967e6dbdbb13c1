/*
 * Holds one row linking an item to nesting, raw-material, process and quantity fields, as settable
 * properties with no logic.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class DummyNestingMaster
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
        /// Nestingnumber and Nestingno are two separate string properties, and setting one does not
        /// change the other.
        /// </summary>
        public string Nestingnumber { get; set; }
        public int? Fy { get; set; }
        /// <summary>
        /// LoadDay is an int?, while PlanningLoadDay is a string, so the two cannot be compared
        /// without converting one of them.
        /// </summary>
        public int? LoadDay { get; set; }
        public string S1ofRm { get; set; }
        public string Material { get; set; }
        public string Nestingno { get; set; }
        public int? NestingQty { get; set; }
        public int? ProcessQty { get; set; }
        public int? Printflag { get; set; }
        /// <summary>
        /// StartPosition and EndPosition are independent nullable ints, and nothing here requires
        /// EndPosition to be at least StartPosition.
        /// </summary>
        public int? StartPosition { get; set; }
        public int? EndPosition { get; set; }
        public string CustomerName { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
