/*
 * Flat row that pairs an assembly number and description with one component Itemcode, its
 * description, a nullable Qty and the lc1 and lc2 values.
 */
#nullable disable

namespace Industries_WebApi.Models
{
    public class SACReport
    {
        public string AssemblyNumber { get; set; }
        public string AssemblyDescription { get; set; }
        public string Itemcode { get; set; }
        public string ItemcodeDescription { get; set; }
        public int? Qty { get; set; }
        public int? lc1 { get; set; }
        public string lc2 { get; set; }
    }
}
