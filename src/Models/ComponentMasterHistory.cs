/*
 * Repeats every ComponentMaster property with the same names and types and adds
 * ComponentMasterIdentity in front, a non-nullable int that reads 0 until set, unlike the nullable
 * dates.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ComponentMasterHistory
    {
        public int ComponentMasterIdentity { get; set; }
        public string ItemCode { get; set; }
        public string Description { get; set; }
        public string Rmcode { get; set; }
        public string Rmdescription { get; set; }
        public string Size1 { get; set; }
        public string Size2 { get; set; }
        public string Size3 { get; set; }
        public string Remarks { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
