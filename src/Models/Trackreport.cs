/*
 * Tracking report row: item code, description, Size1, lc1, lc2 and final quantity, then fifteen
 * Process/color pairs and TotalAllowedLocations, all plain properties. Compared with
 * TrackreportList, it has Size1 and TotalAllowedLocations but no identity or LoadDay, and it uses
 * lowercase names such as description and color1 where that class capitalises them.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class Trackreport
    {
        public string Itemcode { get; set; }
        public string description { get; set; }
        public string Size1 { get; set; }
        public int? lc1 { get; set; }
        public string lc2 { get; set; }
        public int? FinalQty { get; set; }
        /// <summary>
        /// Each ProcessN pairs with colorN only through matching numbers in their names; no type
        /// links them, so code has to read Process3 with color3 by hand.
        /// </summary>
        public string Process1 { get; set; }
        public string color1 { get; set; }
        public string Process2 { get; set; }
        public string color2 { get; set; }
        public string Process3 { get; set; }
        public string color3 { get; set; }
        public string Process4 { get; set; }
        public string color4 { get; set; }
        public string Process5 { get; set; }
        public string color5 { get; set; }
        public string Process6 { get; set; }
        public string color6 { get; set; }
        public string Process7 { get; set; }
        public string color7 { get; set; }
        public string Process8 { get; set; }
        public string color8 { get; set; }
        public string Process9 { get; set; }
        public string color9 { get; set; }
        public string Process10 { get; set; }
        public string color10 { get; set; }
        public string Process11 { get; set; }
        public string color11 { get; set; }
        public string Process12 { get; set; }
        public string color12 { get; set; }
        public string Process13 { get; set; }
        public string color13 { get; set; }
        public string Process14 { get; set; }
        public string color14 { get; set; }
        public string Process15 { get; set; }
        public string color15 { get; set; }
        /// <summary>
        /// TotalAllowedLocations is text rather than a number, so any arithmetic on it needs
        /// parsing first.
        /// </summary>
        public string TotalAllowedLocations { get; set; }
    }
}
