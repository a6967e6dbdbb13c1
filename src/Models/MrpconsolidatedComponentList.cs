/*
 * Holds one consolidated component row: every column of MrpconsolidatedProcessList except its
 * identity, plus raw-material code, description and sizes and a block of finish and coating text
 * fields. Apart from the int identity, every member is nullable or a reference type, so an unset
 * column reads null.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MrpconsolidatedComponentList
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
        /// Process1 to Process15 are fifteen independent strings; nothing orders or compacts them,
        /// so a gap such as Process3 null with Process4 set can occur.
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
        /// <summary>
        /// PrimerDft, Imodft and TopCoatDft are strings, so comparing or summing them needs parsing
        /// first.
        /// </summary>
        public string PrimerDft { get; set; }
        public string Imocolour { get; set; }
        public string Imodft { get; set; }
        public string TopCoatColour { get; set; }
        public string TopCoatDft { get; set; }
        public string Remarks { get; set; }
        public string LoadDay { get; set; }
    }
}
