#nullable disable

namespace Industries_WebApi.Models
{
    /// <summary>
    /// Its own identity key lets one Itemcode appear in many history rows.
    /// </summary>
    public class ItemMasterRmhistory
    {
        public int ItemMasterRmidentity { get; set; }
        public string Itemcode { get; set; }
    }
}
