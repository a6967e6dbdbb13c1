/*
 * Holds only the from and to handover process names, both as text.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class ScannedSignoffReport
    {
        public string HandoverProcessFrom { get; set; }
        public string HandoverProcessTo { get; set; }
    }
}
