/*
 * Pairs a Poitemcode with an ItemcodeforLoading, the same two names that Pomaster and Mrpmaster
 * carry, plus audit fields.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class PoitemCodeMatch
    {
        public string Poitemcode { get; set; }
        public string ItemcodeforLoading { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
