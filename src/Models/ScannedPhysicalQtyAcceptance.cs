/*
 * Records one handover sign-off: load day, item code, total and received quantities, the from and
 * to processes, the acceptor and the signed date. Its Production and Quality variants have the
 * same property set.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class ScannedPhysicalQtyAcceptance
    {
        /// <summary>
        /// Non-nullable int, so it reads 0 until it is set.
        /// </summary>
        public int ScannedPhysicalQtyAcceptanceIdentity { get; set; }
        public string LoadDay { get; set; }
        public string Itemcode { get; set; }
        public int? Totalqty { get; set; }
        public int? Receivedqty { get; set; }
        public string HandoverProcessFrom { get; set; }
        public string HandoverProcessTo { get; set; }
        public string Acceptorname { get; set; }
        public DateTime? Signeddate { get; set; }
    }
}
