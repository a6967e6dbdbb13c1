/*
 * Holds one process-tracking row: a non-nullable int identity, item code, description, Lc1, Lc2,
 * final quantity, fifteen Process/Color pairs and a LoadDay. It mirrors Trackreport's pairs but
 * capitalises names such as Color1 and Description, so any mapping between the two has to account
 * for the case difference.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class TrackreportList
    {
        /// <summary>
        /// Not nullable, so a row whose identity was never set reads as 0.
        /// </summary>
        public int ProcessListIdentity { get; set; }
        public string Itemcode { get; set; }
        public string Description { get; set; }
        public int? Lc1 { get; set; }
        public string Lc2 { get; set; }
        public int? FinalQty { get; set; }
        /// <summary>
        /// Process1 to Process15 each pair with the Color property of the same number only by
        /// naming; there is no collection to loop over.
        /// </summary>
        public string Process1 { get; set; }
        public string Color1 { get; set; }
        public string Process2 { get; set; }
        public string Color2 { get; set; }
        public string Process3 { get; set; }
        public string Color3 { get; set; }
        public string Process4 { get; set; }
        public string Color4 { get; set; }
        public string Process5 { get; set; }
        public string Color5 { get; set; }
        public string Process6 { get; set; }
        public string Color6 { get; set; }
        public string Process7 { get; set; }
        public string Color7 { get; set; }
        public string Process8 { get; set; }
        public string Color8 { get; set; }
        public string Process9 { get; set; }
        public string Color9 { get; set; }
        public string Process10 { get; set; }
        public string Color10 { get; set; }
        public string Process11 { get; set; }
        public string Color11 { get; set; }
        public string Process12 { get; set; }
        public string Color12 { get; set; }
        public string Process13 { get; set; }
        public string Color13 { get; set; }
        public string Process14 { get; set; }
        public string Color14 { get; set; }
        public string Process15 { get; set; }
        public string Color15 { get; set; }
        /// <summary>
        /// LoadDay and the identity are the two properties here that Trackreport lacks, while
        /// Trackreport's Size1 and TotalAllowedLocations have no counterpart in this class.
        /// </summary>
        public string LoadDay { get; set; }
    }
}
