/*
 * Holds one item row: two load-day strings, short form, location and brand text, item details, a
 * nullable Qty, batch mode, a customer name and fifteen process steps.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class OtherthanLaserList
    {
        /// <summary>
        /// Both LoadDay and PlanningLoadDay are strings here, whereas NestingMaster types LoadDay
        /// as int? and PlanningLoadDay as string.
        /// </summary>
        public string LoadDay { get; set; }
        public string PlanningLoadDay { get; set; }
        public string ShortForm { get; set; }
        public string Location { get; set; }
        public string BrandName { get; set; }
        public string Itemcode { get; set; }
        public string Itemdescription { get; set; }
        /// <summary>
        /// Qty is the only numeric member, and it reads null when unset.
        /// </summary>
        public int? Qty { get; set; }
        public string BatchOrIndividual { get; set; }
        public string customername { get; set; }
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
