/*
 * Same shape as MissingItemcodeinAssemblyMaster: one Itemcode string and nothing else.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MissingItemcodeinComponentMaster
    {
        public string Itemcode { get; set; }
    }
}
