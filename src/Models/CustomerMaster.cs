/*
 * Holds one customer record as plain settable properties, with no constructor, validation or logic
 * of its own. With nullable checks disabled, any string may be null, and both timestamps are
 * nullable.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class CustomerMaster
    {
        public string NewCustomerCode { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string Hsncode { get; set; }
        public string Gstinnumber { get; set; }
        public string Address { get; set; }
        public string Paymentterms { get; set; }
        public string Remarks { get; set; }
        public string Createdby { get; set; }
        public string Modifiedby { get; set; }
        /// <summary>
        /// These are DateTime? values, so null means the timestamp was never set, which is
        /// different from DateTime.MinValue.
        /// </summary>
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
        public string ShortForm { get; set; }
    }
}
