/*
 * Carries one row of ItemcodewithLoadday, Itemcode, Itemdescription, Ctqmaster, Ctqflag and
 * Loadday, all strings, so even the flag is text rather than a bool.
 */
namespace Industries_WebApi.Models
{
    public class CtqcheckList
    {
        public string ItemcodewithLoadday { get; set; }
        public string Itemcode { get; set; }
        public string Itemdescription { get; set; }
        public string Ctqmaster { get; set; }
        public string Ctqflag { get; set; }
        public string Loadday { get; set; }
    }
}
