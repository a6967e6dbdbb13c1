/*
 * Holds a component list row tagged with a load day: it repeats the ComponentList columns except
 * Customername and adds ComponentListIdentity and LoadDay. Several names differ from ComponentList
 * only in case, such as RMCode against Rmcode, lc1 against Lc1 and description against
 * Description, so code copying between the two must pair them by hand or match names without
 * regard to case.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ConsolidatedComponentList
    {
        public int ComponentListIdentity { get; set; }
        public string Itemcode { get; set; }
        public string Description { get; set; }
        public string Rmcode { get; set; }
        public string Rmdescription { get; set; }
        public int? Lc1 { get; set; }
        public string Lc2 { get; set; }
        public string Size1 { get; set; }
        public string Size2 { get; set; }
        public string Size3 { get; set; }
        public int? FinalQty { get; set; }
        /// <summary>
        /// The fifteen process slots are independent strings; nothing here requires them to be
        /// filled from Process1 upward.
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
        public string LoadDay { get; set; }
    }
}
