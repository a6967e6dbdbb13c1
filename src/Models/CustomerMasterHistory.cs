/*
 * Repeats every CustomerMaster property and adds a leading integer identity, giving customer data
 * a second type with an extra key; it holds no logic.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public class CustomerMasterHistory
    {
        /// <summary>
        /// This is the only member missing from CustomerMaster, and as a non-nullable int it reads
        /// 0 until it is assigned.
        /// </summary>
        public int CustomerMasterIdentity { get; set; }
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
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
        public string ShortForm { get; set; }
    }
}
