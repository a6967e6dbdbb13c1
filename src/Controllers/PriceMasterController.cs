/*
 * Serves price records over HTTP, reading through the injected IndustriesDBContext and writing
 * through stored procedures. Reads either run a select procedure or filter the PriceMasters set by
 * item code. Inserts and updates convert the incoming records into a DataTable by round-tripping
 * them through JSON, then pass that table as one table-valued parameter of type
 * dbo.typePriceMaster. The rows each procedure returns are mapped back to PriceMaster and become
 * the response body. Most actions catch any exception and reply with status 500 and a fixed
 * message.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Threading.Tasks;
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class PriceMasterController : ControllerBase
    {
        /// <summary>
        /// Injected per request and used by every action for both queries and procedure calls.
        /// </summary>
        private readonly IndustriesDBContext _context;

        public PriceMasterController(IndustriesDBContext context)
        {
            _context = context;
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<PriceMaster>>> GetPriceMaster()
        {
            try
            {
                // FromSqlRaw maps the procedure's result columns onto PriceMaster, so the
                // procedure's column names must match the entity's mapping or the call throws.
                List<PriceMaster> _PriceMaster = await _context.PriceMasters
                 .FromSqlRaw("exec dbo.spSelectPriceMaster").ToListAsync();

                return _PriceMaster;
            }

            catch (Exception ex)
            {
                // Any failure here, even though this is a read, returns the message about creating
                // a record.
                return StatusCode(500, "Error creating record");
            }
        }

        [HttpGet("{id}")]
        public async Task<ActionResult<IEnumerable<PriceMaster>>> GetPriceMaster(string id)
        {
            // Matches Itemcode exactly. An unknown code yields an empty list, which is returned
            // with status 200.
            List<PriceMaster> _PriceMaster = await _context.PriceMasters.Where(e => e.Itemcode == id).ToListAsync();

            if (_PriceMaster == null)
            {
                throw new Exception("Record Not found");
            }
            return _PriceMaster;
        }

        [HttpPost("{val}")]
        public async Task<ActionResult<IEnumerable<PriceMaster>>> PostPriceMaster(bool val, [FromBody] List<string> list)
        {
            // Contains on the bound list becomes an SQL IN over the posted codes, so duplicate
            // codes in the body do not duplicate rows. An empty body list returns no rows.
            List<PriceMaster> _PriceMaster = await _context.PriceMasters.Where(e => list.Contains(e.Itemcode)).ToListAsync();

            if (_PriceMaster == null)
            {
                throw new Exception("Record Not found");
            }
            return _PriceMaster;
        }

        //POST: api/PriceMaster
        [HttpPost]
        public async Task<ActionResult<IEnumerable<PriceMaster>>> PostPriceMaster(List<PriceMaster> _PriceMasterlist)
        {
            try
            {
                string JSONresult;
                // The JSON round trip turns each PriceMaster into a DataTable row whose column
                // names are the serialized property names. For example, two posted records become
                // a two-row table. These columns must line up with dbo.typePriceMaster for the
                // procedure call to succeed.
                JSONresult = JsonConvert.SerializeObject(_PriceMasterlist);
                var dataTable = (DataTable)JsonConvert.DeserializeObject(JSONresult, (typeof(DataTable)));

                // Structured plus TypeName sends the whole table as one table-valued parameter
                // rather than one call per record.
                SqlParameter param = new SqlParameter("@typPriceMaster", SqlDbType.Structured);
                param.Direction = ParameterDirection.Input;
                param.Value = dataTable;
                param.TypeName = "dbo.typePriceMaster";
                // Whatever rows spInsertPriceMaster selects are returned, not the posted list
                // itself.
                List<PriceMaster> items = await _context.PriceMasters.FromSqlRaw("exec dbo.spInsertPriceMaster @typPriceMaster", param).ToListAsync();

                return items;
            }

            catch (Exception ex)
            {
                return StatusCode(500, "Error inserting record");
            }
        }

        [HttpPut("{id}")]
        public async Task<ActionResult<IEnumerable<PriceMaster>>> PutPriceMaster(string id, [FromBody] PriceMaster _PriceMaster)
        {
            try
            {
                // The route id must equal the body's Itemcode; otherwise the request is rejected
                // before any database access.
                if (id != _PriceMaster.Itemcode)
                {
                    return BadRequest();
                }

                // This separate existence query runs before the update, and a missing item code
                // gives 404.
                if (!_context.PriceMasters.Any(e => e.Itemcode == id))
                {
                    return NotFound();
                }

                // Wrapping the single record in a list makes the JSON an array, which is the shape
                // the DataTable conversion reads. The result is a one-row table.
                List<PriceMaster> items1 = new List<PriceMaster>();
                items1.Add(_PriceMaster);
                string jsonResult;
                jsonResult = JsonConvert.SerializeObject(items1);
                var dataTable = (DataTable)JsonConvert.DeserializeObject(jsonResult, (typeof(DataTable)));

                SqlParameter param1 = new SqlParameter("@typPriceMaster", SqlDbType.Structured);
                param1.Direction = ParameterDirection.Input;
                param1.Value = dataTable;
                param1.TypeName = "dbo.typePriceMaster";
                List<PriceMaster> items = await _context.PriceMasters.FromSqlRaw("exec dbo.spUpdatePriceMaster @typPriceMaster", param1).ToListAsync();

                return items;
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error updating record");
            }
        }

        /// <summary>
        /// Bulk form of the update, with no id or existence checks. It sends every posted record to
        /// the same update procedure in one call.
        /// </summary>
        [HttpPut]
        public async Task<ActionResult<IEnumerable<PriceMaster>>> PutPriceMaster([FromBody] List<PriceMaster> _PriceMasterlist)
        {
            try
            {
                string jsonResult;
                jsonResult = JsonConvert.SerializeObject(_PriceMasterlist);
                var dataTable = (DataTable)JsonConvert.DeserializeObject(jsonResult, (typeof(DataTable)));
                SqlParameter param = new SqlParameter("@typPriceMaster", SqlDbType.Structured);
                param.Direction = ParameterDirection.Input;
                param.Value = dataTable;
                param.TypeName = "dbo.typePriceMaster";

                List<PriceMaster> items = await _context.PriceMasters.FromSqlRaw("exec dbo.spUpdatePriceMaster @typPriceMaster", param).ToListAsync();

                return items;
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error updating record");
            }
        }

        [HttpDelete]
        public async Task<IActionResult> DeletePriceMaster()
        {
            try
            {

                // The procedure runs with no parameters. Any run that does not throw answers with
                // the plain text "Success", whatever count it reports.
                var affected = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeletePriceMaster");

                return Content("Success");
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error deleting record");
            }
        }


    }
}
