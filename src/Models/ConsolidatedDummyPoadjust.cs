/*
 * Holds one DummyPoadjust row tagged with a LoadDay: item code and Itemdescription, Rmcode and
 * Rmdescription, lc1, lc2, three sizes, three quantities, fifteen process slots, finish and
 * coating details and remarks, all as plain settable properties.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ConsolidatedDummyPoadjust
    {
        public int DummyPoadjustIdentity { get; set; }
        /// <summary>
        /// Itemdescription differs from the Description name used in ConsolidatedComponentList and
        /// ConsolidatedProcessList, so copying between them cannot rely on matching names.
        /// </summary>
        public string Itemcode { get; set; }
        public string Itemdescription { get; set; }
        public string Rmcode { get; set; }
        public string Rmdescription { get; set; }
        public int? Lc1 { get; set; }
        public string Lc2 { get; set; }
        public string Size1 { get; set; }
        public string Size2 { get; set; }
        public string Size3 { get; set; }
        /// <summary>
        /// TotalQty, DummyPoqty and BalanceDummyPoqty are three independent nullable ints; the
        /// class derives none of them from the others, so each holds only what the caller stores.
        /// </summary>
        public int? TotalQty { get; set; }
        public int? DummyPoqty { get; set; }
        public int? BalanceDummyPoqty { get; set; }
        /// <summary>
        /// Process1 to Process15 are separate strings, and an unset slot stays null.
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
