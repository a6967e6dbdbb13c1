/*
 * Exposes HTTP endpoints under api/LoginForms that read and write login form rows through
 * IndustriesDBContext. Listing, insert, update and delete run stored procedures, while lookup by
 * ID filters the same set with LINQ. Insert and update turn the posted list into a DataTable and
 * send it as one table-valued parameter, so a whole batch goes in a single call. Errors in the
 * try-wrapped actions become a 500 response with a fixed message.
 */
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class LoginFormsController : ControllerBase
    {
        /// <summary>
        /// Injected context used by every action. Procedure results are materialized as LoginForm
        /// entities, so each procedure must return columns matching that entity.
        /// </summary>
        private readonly IndustriesDBContext _context;
        public LoginFormsController(IndustriesDBContext context)
        {
            _context = context;
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<LoginForm>>> GetLoginForms()
        {
            try
            {
                List<LoginForm> LoginForms = await _context.LoginForms.FromSqlRaw("exec dbo.spSelectLoginForms").ToListAsync();
                return LoginForms;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }
        [HttpGet("{LoginID}")]
        public async Task<ActionResult<IEnumerable<LoginForm>>> GetLoginForms(string LoginID)
        {
            // An ID with no match yields an empty list, which is returned as an empty JSON array.
            List<LoginForm> LoginForms = await _context.LoginForms.Where(e => e.LoginId == LoginID).ToListAsync();
            if (LoginForms == null)
            {
                throw new Exception("Record Not found");
            }
            return LoginForms;
        }
        [HttpPost]
        public async Task<ActionResult<IEnumerable<LoginForm>>> PostLoginForms(List<LoginForm>_LoginForms)
        {
            try
            {
                var json = JsonConvert.SerializeObject(_LoginForms);

                // The JSON round trip builds one DataTable column per serialized LoginForm
                // property, in property order. The structured parameter maps columns to
                // dbo.typeLoginForms by position, so this order must match the type's column
                // order.
                DataTable tbLoginForms = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));
                var pList = new SqlParameter("@typLoginForms", SqlDbType.Structured);
                pList.Direction = ParameterDirection.Input;
                pList.Value = tbLoginForms;

                pList.TypeName = "dbo.typeLoginForms";

                // Whatever rows the procedure selects are returned to the caller.
                List<LoginForm> LoginForms = await _context.LoginForms.FromSqlRaw("exec dbo.spInsertLoginForms @typLoginForms",pList).ToListAsync();
                return LoginForms;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }

        [HttpPut]
        public async Task<ActionResult<IEnumerable<LoginForm>>> PutLoginForms([FromBody]List<LoginForm> _LoginForms)
        {
            try
            {
                var json = JsonConvert.SerializeObject(_LoginForms);
                // Same conversion as in PostLoginForms; only the procedure differs.
                DataTable tbLoginForms = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));
                var pList = new SqlParameter("@typLoginForms", SqlDbType.Structured);
                pList.Direction = ParameterDirection.Input;
                pList.Value = tbLoginForms;

                pList.TypeName = "dbo.typeLoginForms";

                List<LoginForm> LoginForms = await _context.LoginForms.FromSqlRaw("exec dbo.spUpdateLoginForms @typLoginForms", pList).ToListAsync();
                return LoginForms;

            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }
        [HttpDelete]
        public async Task<IActionResult> DeleteLoginForms()
        {
            try
            {
             
                // The procedure receives no parameters, so which rows are removed is decided
                // inside dbo.spDeleteLoginForms.
                int result = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteLoginForms");
                return Content("Success");
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error deleting record");
            }
        }
    }
}
