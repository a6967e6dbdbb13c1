/*
 * Exposes the open purchase-order master table over HTTP, mostly by running stored procedures
 * through the injected Entity Framework context. Reads and the delete call parameterless
 * procedures or a LINQ filter, while inserts and updates send their records as one table-valued
 * parameter. To build that parameter, each write method serializes its records to JSON with
 * Newtonsoft and reads the JSON back as a DataTable. Most handlers catch any exception and answer
 * 500 with a fixed message.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// The [Controller] token resolves to the class name minus "Controller", so every action here
    /// lives under api/OpenPOMaster.
    /// </summary>
    [Route("api/[Controller]")]
    [ApiController]
    public class OpenPOMasterController : ControllerBase
    {
        /// <summary>
        /// Request-scoped context supplied by dependency injection. Every query and procedure call
        /// in this controller goes through it.
        /// </summary>
        private readonly IndustriesDBContext _context;
        public OpenPOMasterController(IndustriesDBContext context)
        {
            _context = context;
        }
        [HttpGet]
        public async Task<ActionResult<IEnumerable<OpenPomaster>>> GetOpenPOMaster()
        {
            try
            {
                // FromSqlRaw maps the procedure's result columns onto OpenPomaster, so the
                // procedure must return columns matching that entity.
                List<OpenPomaster> LobjOpenPOMaster = await _context.OpenPomasters.FromSqlRaw("exec dbo.spSelectOpenPOMaster").ToListAsync();
                return LobjOpenPOMaster;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }
        [HttpGet("{Itemcode}")]

        public async Task<ActionResult<IEnumerable<OpenPomaster>>> GetOpenPOMaster(string Itemcode)
        {
            // Filters on ItemcodeforLoading, not a primary key, so several rows can come back.
            // With no match, ToListAsync gives an empty list.
            var Result = await _context.OpenPomasters.Where(e => e.ItemcodeforLoading == Itemcode).ToListAsync();
            if (Result == null)
            {
                throw new Exception("Record Not found");
            }
            return Result;
        }
        [HttpPost]
        public async Task<ActionResult<IEnumerable<OpenPomaster>>> PostOpenPOMaster(List<OpenPomaster> _OpenPOMaster)
        {
            try
            {
                // Round-tripping through JSON turns the list into a DataTable whose columns follow
                // the JSON property names. A table-valued parameter is matched to
                // dbo.typeOpenPOMaster by column position, so the property order must line up with
                // that type's column order.
                string ListJson = JsonConvert.SerializeObject(_OpenPOMaster);
                DataTable dtrecord = (DataTable)JsonConvert.DeserializeObject(ListJson, (typeof(DataTable)));
                var ListParameter = new SqlParameter
                {
                    ParameterName = "@typOpenPOMaster",
                    SqlDbType = System.Data.SqlDbType.Structured,
                    Direction = System.Data.ParameterDirection.Input,
                    Value = dtrecord,
                    TypeName = "dbo.typeOpenPOMaster"
                };

                // The insert procedure's result set becomes the response body, so the client gets
                // whatever rows the procedure selects back.
                List<OpenPomaster> LobjOpenPOMaster = await _context.OpenPomasters.FromSqlRaw("exec dbo.spInsertOpenPOMaster @typOpenPOMaster", ListParameter).ToListAsync();

                return LobjOpenPOMaster;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }

        [HttpPut("{Itemcode}")]

        public async Task<ActionResult<IEnumerable<OpenPomaster>>> PutOpenPOMaster(string Itemcode, [FromBody] OpenPomaster _OpenPOMaster)
        {
            try
            {
                // The route key must equal the body's key, so a request cannot be routed to one
                // item while changing another.
                if (Itemcode != _OpenPOMaster.ItemcodeforLoading)
                {
                    return BadRequest();
                }
                // Any runs as a synchronous database query before the update. A missing item code
                // returns 404 and the update procedure is not called.
                if (!_context.OpenPomasters.Any(e => e.ItemcodeforLoading == Itemcode))
                {
                    return NotFound();
                }
                // The single record is wrapped in a list so it takes the same DataTable shape and
                // table type as the bulk update.
                List<OpenPomaster> List = new List<OpenPomaster>();
                List.Add(_OpenPOMaster);

                string ListJson = JsonConvert.SerializeObject(List);
                DataTable dtrecord = (DataTable)JsonConvert.DeserializeObject(ListJson, (typeof(DataTable)));
                var ListParameter = new SqlParameter
                {
                    ParameterName = "@typOpenPOMaster",
                    SqlDbType = System.Data.SqlDbType.Structured,
                    Direction = System.Data.ParameterDirection.Input,
                    Value = dtrecord,
                    TypeName = "dbo.typeOpenPOMaster"
                };

                List<OpenPomaster> LobjOpenPOMaster = await _context.OpenPomasters.FromSqlRaw("exec dbo.spUpdateOpenPOMaster @typOpenPOMaster", ListParameter).ToListAsync();

                return LobjOpenPOMaster;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }
        /// <summary>
        /// Bulk variant of the update. Unlike the keyed PUT, it does not check that the rows exist
        /// before calling the procedure.
        /// </summary>
        [HttpPut]
        public async Task<ActionResult<IEnumerable<OpenPomaster>>> PutOpenPOMaster([FromBody] List<OpenPomaster> _OpenPOMaster)
        {
            try
            {
                string ListJson = JsonConvert.SerializeObject(_OpenPOMaster);
                DataTable dtrecord = (DataTable)JsonConvert.DeserializeObject(ListJson, (typeof(DataTable)));
                var ListParameter = new SqlParameter
                {
                    ParameterName = "@typOpenPOMaster",
                    SqlDbType = System.Data.SqlDbType.Structured,
                    Direction = System.Data.ParameterDirection.Input,
                    Value = dtrecord,
                    TypeName = "dbo.typeOpenPOMaster"
                };

                List<OpenPomaster> LobjOpenPOMaster = await _context.OpenPomasters.FromSqlRaw("exec dbo.spUpdateOpenPOMaster @typOpenPOMaster", ListParameter).ToListAsync();

                return LobjOpenPOMaster;
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }
        [HttpDelete]
        public async Task<IActionResult> DeleteOpenPOMaster()
        {
            try
            {
                // The procedure takes no parameters, so what it deletes is decided entirely by its
                // own body. The plain-text "Success" reply does not depend on the affected-row
                // count it returns.
                int Lobjresult = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteOpenPOMaster");
                return Content("Success");
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error deleting record");
            }
        }
    }
}
