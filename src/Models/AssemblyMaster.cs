/*
 * Holds one assembly record as plain settable properties: an integer identity, the assembly number
 * and description, an item code with its description and nullable quantity, remarks, and creator,
 * modifier and their dates.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class AssemblyMaster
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
