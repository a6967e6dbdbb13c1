/*
 * Serves customer master records over HTTP, keyed by NewCustomerCode. Reads either call a select
 * procedure or filter the CustomerMasters set with LINQ. Every write action turns its records into
 * JSON, reads that back as a DataTable, and sends it as a table-valued parameter of type
 * dbo.typeCustomerMaster to an insert or update procedure. Only the actions wrapped in try/catch
 * turn exceptions into a 500 response with a fixed message. The two lookup actions let exceptions
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class CustomerMasterController : ControllerBase
    {
        /// <summary>
        /// Database context shared by every action, supplied through the constructor.
        /// </summary>
        private readonly IndustriesDBContext _context;

        public CustomerMasterController(IndustriesDBContext context)
        {
            _context = context;
        }

        // GET: api/CustomerMaster
        [HttpGet]
        public async Task<ActionResult<IEnumerable<CustomerMaster>>> GetCustomerMaster()
        {
            try
            {
                // The procedure's result set must have the columns CustomerMaster maps to, since
                // EF materializes each row as that entity.
                List<CustomerMaster> _Customermasterlist = await _context.CustomerMasters.FromSqlRaw("exec dbo.spSelectCustomerMaster").ToListAsync();
                return _Customermasterlist;
            }
            catch (Exception error)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }

        // GET: api/CustomerMaster/5
        [HttpGet("{id}")]
        public async Task<ActionResult<IEnumerable<CustomerMaster>>> GetCustomerMaster(string id)
        {
            // Filters on the exact code and returns every matching row as a list, so a code with
            // no match gives an empty array.
            List<CustomerMaster> _CustomerMasterlist = await _context.CustomerMasters.Where(e => e.NewCustomerCode == id).ToListAsync();
            if (_CustomerMasterlist == null)
            {
                throw new Exception("Record Not found");
            }
            return _CustomerMasterlist;
        }

        // POST: api/CustomerMaster/false
        [HttpPost("{val}")]
        public async Task<ActionResult<IEnumerable<CustomerMaster>>> PostCustomermaster(bool val, [FromBody] List<string> list)
        {
            // The code list is translated into an SQL IN filter. For example, ["A1","B2"] returns
            // the rows whose code is A1 or B2, and codes with no match are simply absent from the
            // result.
            List<CustomerMaster> _CustomerMasterList = await _context.CustomerMasters.Where(e => list.Contains(e.NewCustomerCode)).ToListAsync();
            if (_CustomerMasterList == null)
            {
                throw new Exception("Record Not found");
            }
            return _CustomerMasterList;
        }


        // PUT: api/CustomerMaster/5
        [HttpPut("{id}")]
        public async Task<ActionResult<IEnumerable<CustomerMaster>>> PutCustomerMaster(string id, [FromBody] CustomerMaster _Customermaster)
        {
            try
            {
                // The route id must equal the body's code. Otherwise the request is rejected with
                // 400 before any database work.
                if (id != _Customermaster.NewCustomerCode)
                {
                    return BadRequest();
                }
                // Checks that the record exists first, so an unknown code gets 404 instead of
                // reaching the update procedure.
                if (!_context.CustomerMasters.Any(e => e.NewCustomerCode == id))
                {
                    return NotFound();
                }
                List<CustomerMaster> _Customermasterlist = new List<CustomerMaster>();
                _Customermasterlist.Add(_Customermaster);
                // Wraps the single record in a list so the JSON is an array, which is the shape
                // Newtonsoft needs to build a DataTable with one row.
                string json = JsonConvert.SerializeObject(_Customermasterlist);
                // Column names and order come from the serialized properties. The structured
                // parameter matches columns by position, so they must line up with
                // dbo.typeCustomerMaster.
                DataTable dt = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));
                SqlParameter param = new SqlParameter("@typCustomerMaster", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeCustomerMaster"
                };
                // ToListAsync runs the exec as issued, because EF cannot compose further query
                // operators over a stored procedure call. The procedure's returned rows become the
                // response.
                List<CustomerMaster> _Customermastermain = await _context.CustomerMasters.FromSqlRaw("exec dbo.spUpdateCustomerMaster @typCustomerMaster", param).ToListAsync();
                return _Customermastermain;
            }
            catch (Exception error)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }

        // PUT: api/CustomerMaster/
        [HttpPut]
        public async Task<ActionResult<IEnumerable<CustomerMaster>>> PutCustomerMaster([FromBody] List<CustomerMaster> _Customermasterlist)
        {
            try
            {
                // Same conversion as the single-record update, but every record in the body
                // becomes a row of one table-valued parameter.
                string json = JsonConvert.SerializeObject(_Customermasterlist);
                DataTable dt = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));
                SqlParameter param = new SqlParameter("@typCustomerMaster", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeCustomerMaster"
                };
                List<CustomerMaster> _Customermastermain = await _context.CustomerMasters.FromSqlRaw("exec dbo.spUpdateCustomerMaster @typCustomerMaster", param).ToListAsync();
                return _Customermastermain;
            }
            catch (Exception error)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }

        // POST: api/CustomerMaster
        [HttpPost]
        public async Task<ActionResult<IEnumerable<CustomerMaster>>> PostCustomerMaster(List<CustomerMaster> _customermasterlist)
        {
            try
            {
                string json = JsonConvert.SerializeObject(_customermasterlist);
                DataTable dt = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));
                SqlParameter param = new SqlParameter("@typCustomerMaster", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeCustomerMaster"
                };
                // ExecuteSqlRawAsync yields only an affected-row count, which is not used. The
                // client always receives an empty list on success.
                var Result = await _context.Database.ExecuteSqlRawAsync("exec dbo.spInsertCustomerMaster @typCustomerMaster", param);
                var data = new List<CustomerMaster>();
                return data;

            }
            catch (Exception error)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }

        // DELETE: api/CustomerMaster
        [HttpDelete]
        public async Task<IActionResult> DeleteCustomerMaster()
        {
            try
            {
                // The procedure is called with no parameters, and on success the response is the
                // plain text Success.
                int val = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteCustomerMaster");
                return Content("Success");
            }
            catch (Exception error)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Error deleting record");
            }
        }
    }
}
