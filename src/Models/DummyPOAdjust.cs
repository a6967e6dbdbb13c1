/*
 * Carries one row of item, raw-material, size, quantity, process and paint-finish fields as
 * settable properties, with no logic. Unlike the neighbouring master classes, it has no creator,
 * modifier or date properties.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class DummyPOAdjust
    {
        public string Itemcode { get; set; }
        public string Itemdescription { get; set; }
        public string RMCode { get; set; }
        public string RMDescription { get; set; }
        /// <summary>
        /// lc1 is int? and lc2 is string, so values cannot be moved between them without
        /// conversion.
        /// </summary>
        public int? lc1 { get; set; }
        public string lc2 { get; set; }
        public string Size1 { get; set; }
        public string Size2 { get; set; }
        public string Size3 { get; set; }
        public int? TotalQty { get; set; }
        public int? DummyPOQty { get; set; }
        /// <summary>
        /// BalanceDummyPOQty is a stored value, not one computed from TotalQty or DummyPOQty, so
        /// code that changes those must also set this one.
        /// </summary>
        public int? BalanceDummyPOQty { get; set; }
        /// <summary>
        /// There are fifteen numbered process slots as plain strings, not a collection, so readers
        /// must name each property, and a sixteenth step needs a new property.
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
        public string Finishtype { get; set; }
        public string Surfacepreparation { get; set; }
        public string Primercolour { get; set; }
        public string PrimerDft { get; set; }
        public string Imocolour { get; set; }
        public string Imodft { get; set; }
        public string TopCoatColour { get; set; }
        public string TopCoatDft { get; set; }
        public string Remarks { get; set; }
    }
}
