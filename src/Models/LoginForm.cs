/*
 * Pairs a LoginId string with a FormAccess string and two nullable timestamps, all plain settable
 * properties with no validation.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class LoginForm
    {
        public string LoginId { get; set; }
        public string FormAccess { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
