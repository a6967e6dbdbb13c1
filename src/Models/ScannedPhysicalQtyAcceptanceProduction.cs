/*
 * Handover sign-off row with load day, item code, nullable total and received quantities, from and
 * to processes, acceptor and signed date. It has the same shape as ScannedPhysicalQtyAcceptance
 * and its Quality variant.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class ScannedPhysicalQtyAcceptanceProduction
    {
        /// <summary>
        /// An unset identity defaults to 0 because the int is not nullable.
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
