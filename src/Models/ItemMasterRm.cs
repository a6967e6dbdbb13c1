/*
 * A record carrying an Itemcode, with nullable annotations disabled.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class ItemMasterRm
    {
        public string Itemcode { get; set; }
    }
}
