/*
 * An item record holding an Itemcode, with nullable annotations disabled.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class ItemMaster
    {
        public string Itemcode { get; set; }
    }
}
