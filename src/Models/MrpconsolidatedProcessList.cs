/*
 * Holds one consolidated process row: item code, description, the Lc1 and Lc2 pair, a nullable
 * FinalQty, fifteen process-step strings and a LoadDay tag.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MrpconsolidatedProcessList
    {
        public int ProcessListIdentity { get; set; }
        public string Itemcode { get; set; }
        public string Description { get; set; }
        public int? Lc1 { get; set; }
        public string Lc2 { get; set; }
        public int? FinalQty { get; set; }
        /// <summary>
        /// The fifteen ProcessN strings match, by name and type, those in
        /// MrpconsolidatedComponentList, NestingPrintDetails and OtherthanLaserList, so values can
        /// move between them column by column.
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
        public string LoadDay { get; set; }
    }
}
