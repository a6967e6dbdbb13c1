using System;

#nullable disable

namespace Industries_WebApi.Models
{
    /// <summary>
    /// TableType is non-nullable, and each type is meant to hold one current scrap setting.
    /// </summary>
    public class TableMaster
    {
        public int TableType { get; set; }
        /// <summary>
        /// This is a whole-number percentage. Null means no setting, which is not the same as 0.
        /// </summary>
        public int? ScrapPercent { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
