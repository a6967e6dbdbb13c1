/*
 * Exposes HTTP endpoints that read, insert, update and delete assembly master rows through the
 * injected Entity Framework context. Whole-table reads, inserts, updates and deletes go through
 * stored procedures. Lookups by assembly number use LINQ queries on the same set. Inserts and
 * updates turn the posted list into a DataTable and pass it as one table-valued parameter, so a
 * batch of rows takes a single database call.
 */
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using Microsoft.Data.SqlClient;



namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// The [Controller] token resolves to the class name minus "Controller", giving
    /// api/AssemblyMaster.
    /// </summary>
    [Route("api/[Controller]")]
    [ApiController]
    public class AssemblyMasterController : ControllerBase
    {
        /// <summary>
        /// Supplied by dependency injection and shared by every action of this controller instance.
        /// </summary>
        private readonly IndustriesDBContext _context;

        public AssemblyMasterController(IndustriesDBContext context)
        {
            _context = context;
        }

        // GET: api/AssemblyMaster
        /// <summary>
        /// Get All Records
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<IEnumerable<AssemblyMaster>>> GetAssemblyMaster()
        {
            try
            {
                // FromSqlRaw maps the procedure's result set onto the AssemblyMaster entity, so
                // its columns must match the entity's mapped columns.
                var AssemblyMaster = await _context.AssemblyMasters
                    .FromSqlRaw("exec dbo.spSelectAssemplyMaster")
                    .ToListAsync();

                return AssemblyMaster;
            }
            catch (Exception ex)
            {
                // Any failure here becomes a 500 carrying only this fixed text; the exception
                // detail is not sent to the caller.
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }

        /// <summary>
        /// Get single record based on id
        /// </summary>
        // GET: api/AssemblyMaster/5
        [HttpGet("{id}")]
        public async Task<ActionResult<IEnumerable<AssemblyMaster>>> GetAssemblyMaster(string id)
        {
            // Exact match on AssemblyNumber; the result is a list because several rows may share
            // the number, and no match yields an empty list.
            var AssemblyMaster = await _context.AssemblyMasters
                .Where(e => e.AssemblyNumber == id).ToListAsync();

            if (AssemblyMaster == null)
            {
                throw new Exception("Record Not found");
            }
            return AssemblyMaster;
        }

        [HttpPost("{val}")]

        public async Task<ActionResult<IEnumerable<AssemblyMaster>>> PostAssemblyMaster(bool val, [FromBody] List<string> list)
        {
            // EF translates Contains into an SQL IN filter; a body of ["A1","A2"] returns the rows
            // numbered A1 or A2, and an empty body returns an empty list.
            var AssemblyMaster = await _context.AssemblyMasters
                .Where(e => list.Contains(e.AssemblyNumber)).ToListAsync();

            if (AssemblyMaster == null)
            {
                throw new Exception("Record Not found");
            }
            return AssemblyMaster;
        }

        /// <summary>
        /// To update assemplyMaster table entries
        /// </summary>
        // PUT: api/AssemblyMaster
        [HttpPut]
        public async Task<ActionResult<IEnumerable<AssemblyMaster>>> PutAssemblyMaster([FromBody] List<AssemblyMaster> _Assemblymasterlist)
        {
            try
            {
                var dataInJson = JsonConvert.SerializeObject(_Assemblymasterlist);
                // The JSON round trip builds the table: two posted objects serialize to an array
                // of two objects, which becomes a DataTable with two rows and one column per
                // serialized property, in property order.
                DataTable dataTable = (DataTable)Newtonsoft.Json.JsonConvert.DeserializeObject(dataInJson, (typeof(DataTable)));
                // converting c# dataTable into sql parameter
                SqlParameter param1 = new SqlParameter("@typAssemply", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dataTable,
                    TypeName = "dbo.typeAssemblyMaster",
                };
                // The structured parameter sends every row in one call, and the rows the procedure
                // selects back are returned to the caller.
                var AssemblyMaster = await _context.AssemblyMasters
                    .FromSqlRaw("exec dbo.spUpdateAssemplyMaster @typAssemply", param1).ToListAsync();

                return AssemblyMaster;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }

        /// <summary>
        /// To inset into asemplyMaster table entries
        /// </summary>
        // POST: api/AssemblyMaster
        [HttpPost]
        public async Task<ActionResult<IEnumerable<AssemblyMaster>>> PostAssemblyMaster(List<AssemblyMaster> _Assemblymasterlist)
        {
            try
            {
                var dataInJson = JsonConvert.SerializeObject(_Assemblymasterlist);
                DataTable dataTable = (DataTable)Newtonsoft.Json.JsonConvert.DeserializeObject(dataInJson, (typeof(DataTable)));
                // converting c# dataTable into sql parameter
                SqlParameter param1 = new SqlParameter("@typAssemply", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dataTable,
                    TypeName = "dbo.typeAssemblyMaster",
                };
                // Uses the same table type as the update, so both procedures receive identically
                // shaped rows.
                var AssemblyMaster = await _context.AssemblyMasters
                    .FromSqlRaw("exec dbo.spInsertAssemplyMaster @typAssemply", param1).ToListAsync();

                return AssemblyMaster;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }

        // DELETE: api/AssemblyMaster
        [HttpDelete]
        public async Task<IActionResult> DeleteAssemblyMaster()
        {
            try
            {
                // No parameters are passed, so the procedure alone decides which rows are removed.
                var ret = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteAssemplyMaster");
                // Returns plain text "Success" whatever row count the call reports.
                return Content("Success");
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error deleting record");
            }
        }
    }
}
