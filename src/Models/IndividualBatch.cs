/*
 * Pairs a part number with an IorB string and audit fields, and nothing limits IorB to particular
 * values.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class IndividualBatch
    {
        public string Partnumber { get; set; }
        public string IorB { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
