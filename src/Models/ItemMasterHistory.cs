#nullable disable

namespace Industries_WebApi.Models
{
    /// <summary>
    /// Its own identity key lets one Itemcode appear in many history rows.
    /// </summary>
    public class ItemMasterHistory
    {
        public int ItemMasterIdentity { get; set; }
        public string Itemcode { get; set; }
    }
}
