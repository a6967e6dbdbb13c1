/*
 * An ASP.NET Core API controller for purchase-order master rows, reading and writing them through
 * EF Core against SQL Server, mostly by calling stored procedures. Reads use either a select
 * procedure or a LINQ filter on the two key fields. Writes turn the incoming Pomaster objects into
 * JSON, read that JSON back as a DataTable, and send the table as a table-valued parameter of type
 * dbo.typePOMaster; the procedure's result rows are returned to the caller. Every action that
 * wraps its work in try/catch turns any exception into a 500 with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// With [Controller] the route becomes api/POMaster, and ApiController binds bodies from JSON
    /// and answers 400 by itself when model validation fails.
    /// </summary>
    [Route("api/[Controller]")]
    [ApiController]
    public class POMasterController : ControllerBase
    {
        /// <summary>
        /// Supplied per request by dependency injection and used by every action.
        /// </summary>
        private readonly IndustriesDBContext _context;
        public POMasterController(IndustriesDBContext context)
        {
            _context = context;
        }

        // GET: api/POMaster
        [HttpGet]
        public async Task<ActionResult<IEnumerable<Pomaster>>> GetPOMaster()
        {
            try
            {
                // FromSqlRaw maps each result column of the procedure to Pomaster, so the
                // procedure's result set must match the entity's shape.
                var _list = await _context.Pomasters.FromSqlRaw("exec dbo.spSelectPOMaster").ToListAsync();
                return _list;
            }
            catch (Exception ex)
            {
                // The exception detail is dropped, so the client only sees this fixed text.
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }
        // GET: api/POMaster/{ponum}/{itemcode}
        [HttpGet("{ponum}/{itemcode}")]
        public async Task<ActionResult<IEnumerable<Pomaster>>> GetPOMaster(string ponum, string itemcode)
        {
            // EF Core turns this into a SQL query with both values sent as parameters, so every
            // row matching both the PO number and the item code is returned.
            var _list = await _context.Pomasters.Where(e => e.Ponumber == ponum && e.ItemcodeforLoading == itemcode).ToListAsync();
            if (_list == null)
            {
                throw new Exception("Record Not found");
            }
            return _list;
        }
        // POST:
        [HttpPost]
        public async Task<ActionResult<IEnumerable<Pomaster>>> PostPOMaster([FromBody] List<Pomaster> _pomasterlist)
        {
            try
            {
                // The JSON round trip builds a DataTable whose columns come from the JSON property
                // names, one row per list item; for example, two objects give a two-row table.
                var serializePOmaster = JsonConvert.SerializeObject(_pomasterlist);
                var dstblPOmaster = (DataTable)JsonConvert.DeserializeObject(serializePOmaster, typeof(DataTable));
                // A Structured parameter with a TypeName is how a DataTable is sent as a
                // table-valued parameter, and SQL Server matches its columns to the table type by
                // position, so the property order must follow dbo.typePOMaster.
                SqlParameter tvparas = new SqlParameter("@typPOMaster", SqlDbType.Structured)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Value = dstblPOmaster,
                    TypeName = "dbo.typePOMaster"
                };
                var _list = await _context.Pomasters.FromSqlRaw("exec dbo.spInsertPOMaster @typPOMaster", tvparas).ToListAsync();
                return _list;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }
        // PUT:
        [HttpPut("{loadday}")]
        public async Task<ActionResult<IEnumerable<Pomaster>>> PutPOMaster(string loadday, [FromBody] List<Pomaster> _pomaster)
        {
            try
            {
                var serializePOmaster = JsonConvert.SerializeObject(_pomaster);
                var dstblPOmaster = (DataTable)JsonConvert.DeserializeObject(serializePOmaster, typeof(DataTable));
                // Two parameters here: the table of rows and the load day taken from the route.
                SqlParameter[] tvpar = new SqlParameter[2];
                tvpar[0] = new SqlParameter("@typPOMaster", SqlDbType.Structured)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Value = dstblPOmaster,
                    TypeName = "dbo.typePOMaster"
                };
                tvpar[1] = new SqlParameter("@Loadday", SqlDbType.VarChar)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Value = loadday
                };
                // The parameter names in the SQL text must match the names given to the
                // SqlParameter objects above.
                var _list = await _context.Pomasters.FromSqlRaw("exec dbo.spUpdatePOLoadday @typPOMaster,@Loadday", tvpar).ToListAsync();
                return _list;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }
        // PUT:
        [HttpPut("{ponum}/{itemcode}")]
        public async Task<ActionResult<IEnumerable<Pomaster>>> PutPOMaster(string ponum, string itemcode, [FromBody] Pomaster _pomaster)
        {
            try
            {
                // The route keys must equal the body's keys, or 400 is returned before any
                // database call.
                if (ponum != _pomaster.Ponumber || itemcode != _pomaster.ItemcodeforLoading)
                {
                    return BadRequest();
                }
                // Checks that the row exists and returns 404 if it does not, so only existing keys
                // reach the update procedure.
                var pomaster = _context.Pomasters.Any(e => e.Ponumber == ponum && e.ItemcodeforLoading == itemcode);
                if (!pomaster)
                {
                    return NotFound();
                }
                // The single item is wrapped in a list so the same JSON-to-DataTable path yields a
                // one-row table.
                var _list1 = new List<Pomaster>();
                _list1.Add(_pomaster);
                var serializePOmaster = JsonConvert.SerializeObject(_list1);
                var dstblPOmaster = (DataTable)JsonConvert.DeserializeObject(serializePOmaster, typeof(DataTable));
                SqlParameter tvparas = new SqlParameter("@typPOMaster", SqlDbType.Structured)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Value = dstblPOmaster,
                    TypeName = "dbo.typePOMaster"
                };
                var _list = await _context.Pomasters.FromSqlRaw("exec dbo.spUpdatePOMaster @typPOMaster", tvparas).ToListAsync();
                return _list;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }
        // PUT
        [HttpPut]
        public async Task<ActionResult<IEnumerable<Pomaster>>> PutPOMaster([FromBody] List<Pomaster> _pomaster)
        {
            try
            {
                var serializePOmaster = JsonConvert.SerializeObject(_pomaster);
                var dstblPOmaster = (DataTable)JsonConvert.DeserializeObject(serializePOmaster, typeof(DataTable));
                SqlParameter tvparas = new SqlParameter("@typPOMaster", SqlDbType.Structured)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Value = dstblPOmaster,
                    TypeName = "dbo.typePOMaster"
                };
                // Uses the same procedure as the keyed PUT but skips the key match and existence
                // checks, passing the whole list at once.
                var _list = await _context.Pomasters.FromSqlRaw("exec dbo.spUpdatePOMaster @typPOMaster", tvparas).ToListAsync();
                return _list;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }
        [HttpDelete]
        public async Task<IActionResult> DeletePOMaster()
        {
            try
            {
                // No parameters are passed, so which rows are removed is decided entirely inside
                // the procedure; the response is plain text.
                var _rows = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeletePOMaster");
                return Content("Success");
            }
            catch (Exception ex)
            {
                return StatusCode(
                      StatusCodes.Status500InternalServerError, "Error deleting record");
            }
        }
    }
}
