/*
 * Holds one scan event for an item: a composite text key, load day, item code and description,
 * position, quantity, the batch-or-individual text, nesting number, customer, fifteen Process
 * slots, the single Process and ProcessNum of this scan, and the creator and creation time.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class ScannedRecord
    {
        /// <summary>
        /// This key is one text value set independently of the other properties; nothing here keeps
        /// it consistent with them.
        /// </summary>
        public string LdayIcodeProcPosNestnumProcessNum { get; set; }
        public string LoadDay { get; set; }
        public string Itemcode { get; set; }
        public string Itemdescription { get; set; }
        public int? Position { get; set; }
        public int? Qty { get; set; }
        public string BatchOrIndividual { get; set; }
        public string Nestingno { get; set; }
        public string Customername { get; set; }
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
        /// Process and ProcessNum sit beside Process1 to Process15, and nothing here ties
        /// ProcessNum to one of those numbered slots.
        /// </summary>
        public string Process { get; set; }
        public int? ProcessNum { get; set; }
        public string Createdby { get; set; }
        public DateTime? Createddate { get; set; }
    }
}
