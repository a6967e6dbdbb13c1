/*
 * Repeats every IndividualBatch property and adds a leading integer identity, which as a
 * non-nullable int reads 0 until it is assigned; the class holds no logic.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class IndividualBatchHistory
    {
        public int IndividualBatchIdentity { get; set; }
        public string Partnumber { get; set; }
        public string IorB { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
