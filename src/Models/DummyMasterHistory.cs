/*
 * Repeats every DummyMaster property in the same order and adds a leading integer identity, so a
 * DummyMaster's values can be copied field for field into it. The class itself does no copying and
 * holds no logic.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class DummyMasterHistory
    {
        /// <summary>
        /// This is the only member absent from DummyMaster, and as a plain int it reads 0 until it
        /// is set.
        /// </summary>
        public int PomasterIdentity { get; set; }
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
        /// These are the same five load-day and quantity pairs as in DummyMaster. Any change to the
        /// number of pairs has to be made in both classes to keep them field-compatible.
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
