/*
 * Holds two nullable int values; nothing here derives them from the Itemcode list classes.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public partial class MissingItemcode
    {
        public int? MissingItemcodeinAssemblyMaster { get; set; }
        public int? MissingItemcodeinComponentMaster { get; set; }
    }
}
