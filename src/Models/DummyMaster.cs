/*
 * Holds one row of customer, item and load-day data as settable properties, with no logic.
 * Quantities are nullable ints, while load days, ageing and status are kept as strings, so no date
 * or number parsing happens in this type.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class DummyMaster
    {
        public string LoaddaywithItemcode { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCode { get; set; }
        public string ItemcodeforLoading { get; set; }
        public string Itemdescription { get; set; }
        public string RevisionLevel { get; set; }
        public int? DeliveryQty { get; set; }
        public int? Uom { get; set; }
        public int? Suom { get; set; }
        public string CustomerServiceLoadDay { get; set; }
        public string PlanningLoadDay { get; set; }
        public string Ageing { get; set; }
        public string LiveorRetired { get; set; }
        public string ReasonforLoading { get; set; }
        public string Status { get; set; }
        public int? CurrentQty { get; set; }
        /// <summary>
        /// There are five fixed pairs, each a load-day string with a matching nullable quantity.
        /// Adding a sixth adjustment means adding another pair here and in DummyMasterHistory,
        /// which repeats this shape.
        /// </summary>
        public string AdjustedinPoloadday1 { get; set; }
        public int? AdjustedQty1 { get; set; }
        public string AdjustedinPoloadday2 { get; set; }
        public int? AdjustedQty2 { get; set; }
        public string AdjustedinPoloadday3 { get; set; }
        public int? AdjustedQty3 { get; set; }
        public string AdjustedinPoloadday4 { get; set; }
        public int? AdjustedQty4 { get; set; }
        public string AdjustedinPoloadday5 { get; set; }
        public int? AdjustedQty5 { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
