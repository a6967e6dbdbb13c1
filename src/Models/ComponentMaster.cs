/*
 * Holds one component master record: item code, description, Rmcode and Rmdescription, three size
 * strings, remarks, and creator, modifier and dates; unlike ComponentMasterHistory it carries no
 * integer identity property.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class ComponentMaster
    {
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
