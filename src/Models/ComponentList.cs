/*
 * Carries one component list row as plain settable properties: customer, item code, RMCode and
 * RMDescription, lc1, lc2, three sizes, final quantity, fifteen process slots, finish and coating
 * details and remarks.
 */
namespace Industries_WebApi.Models
{
    public class ComponentList
    {
        public string Customername { get;set;}
        public string Itemcode { get; set; }
        public string description { get; set; }
        public string RMCode { get; set; }
        public string RMDescription { get; set; }
        /// <summary>
        /// Only lc1 and FinalQty are numbers, both nullable; lc2 and the three sizes are strings,
        /// so arithmetic on them needs parsing first.
        /// </summary>
        public int? lc1 { get; set; }
        public string lc2 { get; set; }
        public string Size1 { get; set; }
        public string Size2 { get; set; }
        public string Size3 { get; set; }
        public int? FinalQty { get; set; }
        /// <summary>
        /// Process1 to Process15 are separate properties rather than a collection, so reading them
        /// in order means naming each one; an unset slot stays null.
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
