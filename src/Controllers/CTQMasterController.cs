/*
 * Serves CTQ master rows over HTTP by pairing each verb with either an Entity Framework Core
 * filter or a stored procedure on one shared database context. Lookups by item code, or by item
 * code and process, filter the Ctqmasters set directly. Inserts and updates turn the posted list
 * into a DataTable and pass it to a procedure as one table-valued parameter. The actions built on
 * procedures turn any exception into a 500 response with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using Microsoft.Data.SqlClient;
using System.Threading.Tasks;
using DataTable = System.Data.DataTable;
using Newtonsoft.Json;
using System.Threading.Tasks.Sources;

namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// The [Controller] token resolves to the class name without its "Controller" suffix, giving
    /// api/CTQMaster.
    /// </summary>
    [Route("api/[Controller]")]
    [ApiController]
    public class CTQMasterController : ControllerBase
    {
        private readonly IndustriesDBContext _context;
        public CTQMasterController(IndustriesDBContext context)
        {
            _context = context;
        }
        // GET: api/<CTQMasterController>
        [HttpGet]
        public async Task<ActionResult<IEnumerable<Ctqmaster>>> GetCTQMaster()
        {
            try
            {
                var spList = await _context.Ctqmasters.FromSqlRaw("exec dbo.spSelectCTQMaster").ToListAsync();
                return spList;

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }

        // GET: api/<CTQMasterController>
        [HttpGet("{Itemcode}")]
        public async Task<ActionResult<IEnumerable<Ctqmaster>>> GetCTQMasterbyItemcode(string Itemcode)
        {
            // An item code with no matching rows yields an empty list, so the response is an empty
            // JSON array.
            var currentData = await _context.Ctqmasters.Where(e => e.Itemcode == Itemcode).ToListAsync();

            if (currentData == null)
            {
                throw new Exception("Record Not found");
            }

            return currentData;
        }
        /// <summary>
        /// Both route segments must be present and must match exactly for a row to be returned.
        /// </summary>
        [HttpGet("{Itemcode}/{Process}")]
        public async Task<ActionResult<IEnumerable<Ctqmaster>>> GetCTQMasterbyItemcodewithProcess(string Itemcode, string Process)
        {
            var currentData = await _context.Ctqmasters.Where(e => e.Itemcode == Itemcode && e.Process == Process).ToListAsync();

            if (currentData == null)
            {
                throw new Exception("Record Not found");
            }

            return currentData;
        }

        [HttpPost]
        public async Task<ActionResult<IEnumerable<Ctqmaster>>> PostCTQMaster(List<Ctqmaster> _CTQMaster)
        {
            try
            {
                // The list is serialized to JSON and then read back as a DataTable, so each column
                // is named after a serialized Ctqmaster property. Those columns must line up with
                // dbo.typeCTQMaster for the call to succeed.
                var strFromRow = JsonConvert.SerializeObject(_CTQMaster);
                DataTable obj = (DataTable)JsonConvert.DeserializeObject(strFromRow, (typeof(DataTable)));

                // The Structured type together with TypeName makes SQL Server treat the value as
                // the named user-defined table type.
                var prms = new SqlParameter("@typCTQMaster", System.Data.SqlDbType.Structured)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Value = obj,
                    TypeName = "dbo.typeCTQMaster"
                };

                // FromSqlRaw maps the procedure's result set onto Ctqmaster, so the procedure must
                // return columns matching that entity.
                var spList = await _context.Ctqmasters.FromSqlRaw("exec dbo.spInsertCTQMaster @typCTQMaster", prms).ToListAsync();
                return spList;
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }

        [HttpPut]
        public async Task<ActionResult<IEnumerable<Ctqmaster>>> PutCTQMaster([FromBody] List<Ctqmaster> _CTQMaster)
        {
            try
            {
                var strFromRow = JsonConvert.SerializeObject(_CTQMaster);
                DataTable obj = (DataTable)JsonConvert.DeserializeObject(strFromRow, (typeof(DataTable)));

                var prms = new SqlParameter("@typCTQMaster", System.Data.SqlDbType.Structured)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Value = obj,
                    TypeName = "dbo.typeCTQMaster"
                };

                // This sends the same table-valued parameter as the insert and differs only in
                // which procedure runs.
                var spList = await _context.Ctqmasters.FromSqlRaw("exec dbo.spUpdateCTQMaster @typCTQMaster", prms).ToListAsync();
                return spList;

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }

        [HttpDelete]
        public async Task<IActionResult> DeleteCTQMaster()
        {
            try
            {
                // The procedure is called with no arguments, and the affected-row count is
                // ignored.
                var delCTQMaster = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteCTQMaster");
                return Content("Success");
            }

            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error deleting record");
            }
        }

    }
}
