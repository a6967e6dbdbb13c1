/*
 * Wraps a single Itemcode string, with no other state or behaviour.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MissingItemcodeinAssemblyMaster
    {
        public string Itemcode { get; set; }
    }
}
