/*
 * Combines in one object the planning and quantity fields shared with NestingMaster, a customer
 * name, fifteen process steps, category and size text, cutting pattern dimensions, image strings
 * and print counters. ProcessNum is the only non-nullable value type, so it alone reads 0 when
 * unset; every other member reads null.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class NestingPrintDetails
    {
        public string PlanningLoadDay { get; set; }
        public string Itemcode { get; set; }
        public string Itemdescription { get; set; }
        public int? Qty { get; set; }
        public string BatchOrIndividual { get; set; }
        public int? NestingQty { get; set; }
        public int? ProcessQty { get; set; }
        public int? Printflag { get; set; }
        public int? StartPosition { get; set; }
        public int? EndPosition { get; set; }
        public string Nestingno { get; set; }
        /// <summary>
        /// Lower-case customername matches OtherthanLaserList's spelling, not the CustomerName used
        /// by Pomaster and Mrpmaster.
        /// </summary>
        public string customername { get; set; }
        public string Process1 { get; set; }
        public string Process2 { get; set; }
        public string Process3 { get; set; }
        public string Process4 { get; set; }
        public string Process5 { get; set; }
        public string Process6 { get; set; }
        public string Process7 { get; set; }
        public string Process8 { get; set; }
        public string Process9 { get; set; }
        public string Process10 { get; set; }
        public string Process11 { get; set; }
        public string Process12 { get; set; }
        public string Process13 { get; set; }
        public string Process14 { get; set; }
        public string Process15 { get; set; }
        /// <summary>
        /// base64Str and the image fields are plain strings; nothing here checks their content or
        /// format.
        /// </summary>
        public string base64Str { get; set; }
        /// <summary>
        /// QtyStr is a separate string beside the nullable int Qty; nothing keeps the two in step.
        /// </summary>
        public string QtyStr { get; set; }
        public int ProcessNum { get; set; }
        public string ShortForm { get; set; }
        public string ItemCategory { get; set; }
        public string RMSize { get; set; }
        public string AreaPer { get; set; }
        public string MtrialCode { get; set; }
        public decimal? CuttingPatternWidth { get; set; }
        /// <summary>
        /// Both pattern dimensions are nullable decimals, so fractional values are kept and an
        /// unset dimension reads null.
        /// </summary>
        public decimal? CuttingPatternLegth { get; set; }
        public string Category { get; set; }
        public string StampImageurl { get; set; }
        public string PatternImage { get; set; }
        public string NestingImage { get; set; }
        public string Productionnumber { get; set; }
        public string DOU { get; set; }
        public string Tagtagcode { get; set; }
        public string CustomerCode { get; set; }
        public DateTime? LoadingDDay { get; set; }
        public string Pattern { get; set; }
        public string Nesting { get; set; }
        public string Heat_batch { get; set; }
        public int? PrintNum { get; set; }
        public DateTime? StartDt { get; set; }

    }
}
