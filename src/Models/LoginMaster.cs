/*
 * Stores one login record as plain string properties plus two nullable timestamps; nothing here
 * checks formats, uniqueness or the LiveorRetired value.
 */
using System;

#nullable disable

namespace Industries_WebApi.Models
{
    public partial class LoginMaster
    {
        public string Username { get; set; }
        public string LoginId { get; set; }
        public string Department { get; set; }
        public string Password { get; set; }
        public string LiveorRetired { get; set; }
        public DateTime? Createddate { get; set; }
        public DateTime? Updateddate { get; set; }
    }
}
