/*
 * Same columns and order as PoitemCodeMatch, preceded by a non-nullable PoitemCodeMatchIdentity
 * that is 0 on a new instance.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class PoitemCodeMatchHistory
    {
        public int PoitemCodeMatchIdentity { get; set; }
        public string Poitemcode { get; set; }
        public string ItemcodeforLoading { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
