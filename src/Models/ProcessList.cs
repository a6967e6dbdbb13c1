/*
 * Holds one item's code, description, lc1, lc2 and final quantity beside fifteen numbered process
 * slots, all as plain settable properties with no logic. With nullable annotations off, every
 * string here may be null without compiler warnings, and the int? fields may also be null.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class ProcessList
    {
        public string Itemcode { get; set; }
        public string description { get; set; }
        public int? lc1 { get; set; }
        public string lc2 { get; set; }
        public int? FinalQty { get; set; }
        /// <summary>
        /// Process1 to Process15 are separate fixed properties rather than a collection, so adding
        /// a sixteenth slot means adding a property, and any loop over them has to name each one.
        /// </summary>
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
    }
}
