/*
 * Same text fields as ScannedRecordReport plus Inspectorname; the date is kept as a string, not a
 * DateTime.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class ScannedRecordReportCTQ
    {
        public string Position { get; set; }
        public string Createdby { get; set; }
        public string CreatedDate { get; set; }
        public string Inspectorname { get; set; }
    }
}
