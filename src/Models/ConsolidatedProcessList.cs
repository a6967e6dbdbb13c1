/*
 * Holds one process list row tagged with a LoadDay: item code, description, lc1, lc2, final
 * quantity and fifteen process slots, without the Rmcode, size and finish columns of
 * ConsolidatedComponentList.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ConsolidatedProcessList
    {
        public int ProcessListIdentity { get; set; }
        public string Itemcode { get; set; }
        public string Description { get; set; }
        public int? Lc1 { get; set; }
        public string Lc2 { get; set; }
        public int? FinalQty { get; set; }
        /// <summary>
        /// Process1 to Process15 are separate nullable strings, so a row with fewer processes
        /// leaves the later slots null unless the caller fills them.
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
