/*
 * History row holding a TableType and ScrapPercent snapshot with the creator, the modifier and
 * both timestamps, keyed by a non-nullable int. Here TableType is nullable, unlike in TableMaster.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class TableMasterHistory
    {
        public int TableMasterIdentity { get; set; }
        public int? TableType { get; set; }
        public int? ScrapPercent { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
