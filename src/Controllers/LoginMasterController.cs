/*
 * Serves create, read, update, delete and sign-in endpoints for login records. Reads go through
 * the context's LoginMasters set or a stored procedure, and writes go through stored procedures
 * that take a table-valued parameter. Posted passwords pass through the shared static hasher
 * before insert or update. Each endpoint that returns records clears Password on every row first.
 * Login loads live candidates by id, then checks the posted password against each stored hash in
 * memory.
 */
#nullable disable
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class LoginMasterController : ControllerBase
    {
        private readonly IndustriesDBContext _context;
        /// <summary>
        /// One instance serves all requests; each hash it produces carries its own salt, which
        /// VerifyHashedPassword reads back from the stored string.
        /// </summary>
        private static readonly PasswordHasher<LoginMaster> _hasher = new PasswordHasher<LoginMaster>();

        public LoginMasterController(IndustriesDBContext context)
        {
            _context = context;
        }

        // Passwords are stored as salted hashes, never as the posted text.
        private static void HashPasswords(List<LoginMaster> logins) =>
            logins.ForEach(l => l.Password = l.Password == null ? null : _hasher.HashPassword(l, l.Password));

        // What goes back to a caller carries no password hash.
        private static List<LoginMaster> WithoutPasswords(List<LoginMaster> logins)
        {
            // The same objects are changed and returned, so the caller's list ends up with no
            // passwords.
            logins.ForEach(l => l.Password = null);
            return logins;
        }

        // GET: api/LoginMaster
        [HttpGet]
        public async Task<ActionResult<IEnumerable<LoginMaster>>> GetLoginMaster()
        {

            try
            {
                // Each result row must map onto LoginMaster's properties, since EF builds the
                // entities from the procedure's columns.
                var _LoginMaster = await _context.LoginMasters.FromSqlRaw("exec dbo.spSelectLoginMaster").ToListAsync();

                return WithoutPasswords(_LoginMaster);
            }
            catch (Exception ex)
            {
                // Any failure becomes a 500 with a fixed message, and the exception detail is not
                // returned.
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }
        // GET api/LoginMaster/LoginID
        [HttpGet("{LoginID}")]
        public async Task<ActionResult<IEnumerable<LoginMaster>>>
        GetLoginMaster(string LoginID)
        {

            try
            {
                // May match several rows; with no match the list is empty and the caller gets an
                // empty array.
                var _LoginMaster = await _context.LoginMasters
                    .Where(e => e.LoginId == LoginID).ToListAsync();
                if (_LoginMaster == null)
                {
                    throw (new Exception("Record Not found"));
                }
                return WithoutPasswords(_LoginMaster);
            }
            catch (Exception ex)
            {
                // Wraps and rethrows instead of returning a status code.
                throw new Exception("Error Getting the data " + ex);
            }
        }

        //api for Authentication
        [Route("[action]")]
        [HttpPost]
        public async Task<ActionResult<IEnumerable<LoginMaster>>> Login(
            LoginMaster loginMaster)
        {
            // Keeps only live ("L") rows that have a stored hash, and keeps none when the posted
            // password is null, so the hash check below never gets a null.
            var _LoginMaster = await _context.LoginMasters
                .Where(e => e.LoginId == loginMaster.LoginId 
                && e.Password != null && loginMaster.Password != null
                && e.LiveorRetired == "L").ToListAsync();
            // Runs in memory because hash checking can't be translated to SQL; only Failed is
            // dropped, so SuccessRehashNeeded also counts as a match.
            _LoginMaster = _LoginMaster.Where(e => _hasher.VerifyHashedPassword(e, e.Password, loginMaster.Password)
                != PasswordVerificationResult.Failed).ToList();
            if (_LoginMaster.Count == 0)
            {
                // An unknown id, a retired account and a wrong password all give the same 401.
                return Unauthorized();
            }
            return WithoutPasswords(_LoginMaster);
        }

        // POST: api/LoginMaster
        [HttpPost]
        public async Task<ActionResult<IEnumerable<LoginMaster>>>
        PostLoginMaster(List<LoginMaster> _LoginMaster)
        {
            try
            {
                HashPasswords(_LoginMaster);
                // The JSON round trip turns the list into a DataTable whose columns follow the
                // serialized property names; dbo.typeLoginMaster must accept that column shape.
                var sJSON = JsonConvert.SerializeObject(_LoginMaster);
                DataTable dataTable =
                    (DataTable)JsonConvert.DeserializeObject(sJSON,
                    (typeof(DataTable)));

                // The structured parameter sends the whole table in one call, so posting N logins
                // takes one round trip.
                SqlParameter TemplateType = new SqlParameter("@typLoginMaster",
                    SqlDbType.Structured);
                TemplateType.Direction = ParameterDirection.Input;
                TemplateType.Value = dataTable;
                TemplateType.TypeName = "dbo.typeLoginMaster";
                // The procedure's result set comes back as LoginMaster rows and is passed on to
                // the caller.
                var response = await _context.LoginMasters.FromSqlRaw(
                    "exec dbo.spInsertLoginMaster @typLoginMaster", TemplateType).ToListAsync();

                return WithoutPasswords(response);
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }

        // PUT: api/LoginMaster
        [HttpPut]
        public async Task<ActionResult<IEnumerable<LoginMaster>>>
            PutLoginMaster([FromBody]List<LoginMaster> _LoginMaster)
        {
            try
            {
                // The posted text is hashed again with a fresh salt, so an update stores a new
                // hash even when the password is unchanged.
                HashPasswords(_LoginMaster);
                var sJSON = JsonConvert.SerializeObject(_LoginMaster);
                DataTable dataTable =
                    (DataTable)JsonConvert.DeserializeObject(sJSON,
                    (typeof(DataTable)));

                SqlParameter TemplateType = new SqlParameter("@typLoginMaster",
                    SqlDbType.Structured);
                TemplateType.Direction = ParameterDirection.Input;
                TemplateType.Value = dataTable;
                TemplateType.TypeName = "dbo.typeLoginMaster";

                // Like the insert, this reads the procedure's returned rows as entities.
                var LoginMaster = await
                    _context.LoginMasters.FromSqlRaw(
                        "exec dbo.spUpdateLoginMaster @typLoginMaster", TemplateType
                        ).ToListAsync();
                return WithoutPasswords(LoginMaster);
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }
        // DELETE: api/LoginMaster
        [HttpDelete]
        public async Task<IActionResult> DeleteLoginMaster()
        {
            try
            {
                // The procedure gets no arguments, and the affected-row count is not checked
                // before "Success" is returned.
                var response = await _context.Database.
                    ExecuteSqlRawAsync("exec dbo.spDeleteLoginMaster");

                return Content("Success");

            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError,
                    "Error deleting record");
            }
        }
    }
}
