/*
 * Serves HTTP read and bulk-insert endpoints for scanned CTQ production records through the
 * injected EF Core context. The unfiltered read and the insert call stored procedures with raw
 * SQL. The filtered reads build LINQ queries on the same entity set, matching on load day, then
 * item code, then process. The insert turns the posted list into a DataTable by a JSON round trip
 * and passes it to the procedure as a table-valued parameter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using System.Data;
using System.Linq.Expressions;

namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// The [Controller] token resolves to the class name without its Controller suffix. The GET
    /// templates take one, two or three segments, so each URL depth reaches exactly one action.
    /// </summary>
    [Route("api/[Controller]")]
    [ApiController]
    public class ScannedCTQRecordsProductionController : ControllerBase
    {
        /// <summary>
        /// Every action in this controller instance shares this context for database access.
        /// </summary>
        private readonly IndustriesDBContext _context;

        /// <summary>
        /// The dependency injection container supplies the context when it builds the controller
        /// for a request.
        /// </summary>
        public ScannedCTQRecordsProductionController(IndustriesDBContext context)
        {
            _context = context;
        }

        // GET: api/<ControllerName>
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedCtqrecordsProduction>>> GetScannedCTQRecordsProduction()
        {
            // FromSqlRaw maps the procedure's result columns straight onto
            // ScannedCtqrecordsProduction properties by name, so the procedure's column list must
            // match the entity.
            try
            {
                //select records
                var lst = await _context.ScannedCtqrecordsProductions
                    .FromSqlRaw("exec dbo.spSelectScannedCTQRecordsProduction")
                    .ToListAsync();
                //return response
                return lst;
            }
            catch (Exception)
            {
                // Any failure, such as a database error, reaches the client only as HTTP 500 with
                // this fixed text, and the exception details are dropped.
                return StatusCode(500, "Error creating record");
            }
        }

        // GET: api/<ControllerName>/P124/AAAAAA24232
        [HttpGet("{Loadday}/{Itemcode}")]
        public async Task<ActionResult<IEnumerable<ScannedCtqrecordsProduction>>> GetScannedCTQRecordsProductionWithLoadDayAndItemCode(string Loadday, string Itemcode)
        {
            //select record
            var scannedCTQRecordsProduction = await _context.ScannedCtqrecordsProductions
                .Where(e => e.LoadDay == Loadday && e.Itemcode == Itemcode)
                .ToListAsync();
            //check if record does not exist
            if (scannedCTQRecordsProduction == null)
            {
                //raise error
                throw new Exception("Record Not found");
            }
            //return response
            return scannedCTQRecordsProduction;
        }

        // GET: api/<ControllerName>/P124
        [HttpGet("{Loadday}")]
        public async Task<ActionResult<IEnumerable<ScannedCtqrecordsProduction>>> GetScannedCTQRecordsProductionWithLoadDay(string Loadday)
        {
            //select record
            var scannedCTQRecordsProduction = await _context.ScannedCtqrecordsProductions
                .Where(e => e.LoadDay == Loadday)
                .ToListAsync();
            //check if record does not exist
            if (scannedCTQRecordsProduction == null)
            {
                //raise error
                throw new Exception("Record Not found");
            }
            //return response
            return scannedCTQRecordsProduction;
        }

        // GET: api/<ControllerName>/P124/AAAAAA24232/TF5
        [HttpGet("{Loadday}/{Itemcode}/{Process}")]
        public async Task<ActionResult<IEnumerable<ScannedCtqrecordsProduction>>> GetScannedCTQRecordsProductionWithLoadDayItemCodeAndProcess(string Loadday, string Itemcode, string Process)
        {
            //select record
            var scannedCTQRecordsProduction = await _context.ScannedCtqrecordsProductions
                .Where(e => e.LoadDay == Loadday && e.Itemcode == Itemcode && e.Process == Process)
                .ToListAsync();
            //check if record does not exist
            if (scannedCTQRecordsProduction == null)
            {
                //raise error
                throw new Exception("Record Not found");
            }
            //return response
            return scannedCTQRecordsProduction;
        }

        // POST: api/<ControllerName>
        [HttpPost]
        public async Task<ActionResult<IEnumerable<ScannedCtqrecordsProduction>>> PostScannedCTQRecordsProduction(List<ScannedCtqrecordsProduction> _ScannedCtqrecordsProduction)
        {
            // Any failure in serializing, building the parameter or running the procedure ends in
            // the catch below and returns HTTP 500.
            try
            {
                //set parameters
                string ScannedCTQRecordsProduction = JsonConvert.SerializeObject(_ScannedCtqrecordsProduction);
                // Newtonsoft's DataTable converter makes one column per JSON property, named after
                // that property, and one row per posted record. For example, three posted records
                // give a three-row table.
                var dtScannedCTQRecordsProduction = (DataTable)JsonConvert.DeserializeObject(ScannedCTQRecordsProduction, (typeof(DataTable)));
                // SqlDbType.Structured makes this a table-valued parameter. TypeName must name an
                // existing table type in the database, and the DataTable columns must line up with
                // that type's columns.
                SqlParameter prmScannedCTQRecordsProduction;
                //generate parameters from objects
                prmScannedCTQRecordsProduction = new SqlParameter("@typScannedCTQRecordsProduction", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dtScannedCTQRecordsProduction,
                    TypeName = "dbo.typeScannedCTQRecordsProduction"
                };
                //insert records
                string sql = "exec dbo.spInsertScannedCTQRecordsProduction @typScannedCTQRecordsProduction";
                // The row count this call returns is discarded. The caller gets back an empty
                // list, not the inserted records.
                await _context.Database.ExecuteSqlRawAsync(sql, prmScannedCTQRecordsProduction);
                //return response
                return new List<ScannedCtqrecordsProduction>();
            }
            catch (Exception)
            {
                //throw error
                return StatusCode(500, "Error inserting record");
            }
        }
    }
}
