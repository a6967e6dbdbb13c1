/*
 * Mirrors AssemblyMaster property for property, with the same names, types and nullability, so one
 * record's values can be copied across name by name; nothing here fills or compares them.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class AssemblyMasterHistory
    {
        public int AssemblyIdentity { get; set; }
        public string AssemblyNumber { get; set; }
        public string AssemblyDescription { get; set; }
        public string Itemcode { get; set; }
        public string ItemcodeDescription { get; set; }
        public int? Qty { get; set; }
        public string Remarks { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
