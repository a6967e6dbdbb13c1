/*
 * An ASP.NET Core API controller that reads and writes PoitemCodeMatch rows through Entity
 * Framework Core and SQL Server stored procedures. Reads come either from
 * dbo.spSelectPOItemCodeMatch or from a LINQ filter on ItemcodeforLoading. Each write turns the
 * incoming objects into JSON, then into a DataTable, and passes that table to an insert or update
 * procedure as a table-valued parameter of type dbo.typePOItemCodeMatch. Delete calls a procedure
 * that takes no arguments, and each action catches any exception and answers 500 with a fixed
 * message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class POItemCodeMatchController : ControllerBase
    {
        /// <summary>
        /// Database context passed in through the constructor; every action reaches the database
        /// through it.
        /// </summary>
        private readonly IndustriesDBContext _context;

        public POItemCodeMatchController(IndustriesDBContext context)
        {
            _context = context;
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<PoitemCodeMatch>>> GetPOItemCodeMatch()
        {
            try
            {
                // The procedure's result columns are mapped onto PoitemCodeMatch, so they must
                // match the entity's mapped columns.
                List<PoitemCodeMatch> PoitemCodeMatch = await _context.PoitemCodeMatches.FromSqlRaw("exec dbo.spSelectPOItemCodeMatch").ToListAsync();
                return PoitemCodeMatch;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }
        [HttpGet("{itemcode}")]
        public async Task<ActionResult<IEnumerable<PoitemCodeMatch>>> GetPOItemCodeMatch(string itemcode)
        {
            try
            {
                // The filter runs in the database as an equality on ItemcodeforLoading; when no
                // row matches, the caller gets an empty list with status 200.
                List<PoitemCodeMatch> PoitemCodeMatch = await _context.PoitemCodeMatches.Where(e => e.ItemcodeforLoading == itemcode).ToListAsync();

                if (PoitemCodeMatch == null)
                {
                    throw new Exception("Record Not found");
                }

                return PoitemCodeMatch;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }
        [HttpPut("{itemcode}")]
        public async Task<ActionResult<IEnumerable<PoitemCodeMatch>>> PutPOItemCodeMatch(string itemcode, [FromBody] PoitemCodeMatch _PoitemCodeMatch)
        {
            try
            {
                // The item code in the route must equal the one in the body, so a request cannot
                // update a different key than its URL names; a mismatch returns 400 before any
                // database work.
                if (itemcode != _PoitemCodeMatch.ItemcodeforLoading)
                {
                    return BadRequest();
                }

                // This synchronous existence check returns 404 when no row has this item code, so
                // the update procedure is only called for a known key.
                if (!_context.PoitemCodeMatches.Any(e => e.ItemcodeforLoading == itemcode))
                {
                    return NotFound();
                }

                // The single object is wrapped in a list so that the JSON is an array, which
                // Newtonsoft's DataTable converter reads as rows; one object gives a one-row table
                // whose columns come from the JSON property names.
                List<PoitemCodeMatch> poItemCodeMatchList = new List<PoitemCodeMatch>();
                poItemCodeMatchList.Add(_PoitemCodeMatch);
                var json = JsonConvert.SerializeObject(poItemCodeMatchList);
                DataTable table = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));

                // Structured with a TypeName sends the DataTable as a table-valued parameter, so
                // its columns must be compatible with the dbo.typePOItemCodeMatch table type.
                SqlParameter tableParameter = new SqlParameter
                {
                    ParameterName = "@typPOItemCodeMatch",
                    SqlDbType = System.Data.SqlDbType.Structured,
                    Direction = System.Data.ParameterDirection.Input,
                    Value = table,
                    TypeName = "dbo.typePOItemCodeMatch"
                };
                // Whatever rows the update procedure returns are sent back as the response body.
                List<PoitemCodeMatch> PoitemCodeMatch = await _context.PoitemCodeMatches.FromSqlRaw("exec dbo.spUpdatePOItemCodeMatch @typPOItemCodeMatch", tableParameter).ToListAsync();
                return PoitemCodeMatch;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error updating record");
            }
        }
        /// <summary>
        /// Bulk update: the whole list goes to the procedure in one call, with none of the key or
        /// existence checks made by the single-item overload.
        /// </summary>
        [HttpPut]
        public async Task<ActionResult<IEnumerable<PoitemCodeMatch>>> PutPOItemCodeMatch([FromBody] List<PoitemCodeMatch> _PoitemCodeMatch)
        {
            try
            {
            var json = JsonConvert.SerializeObject(_PoitemCodeMatch);
            DataTable table = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));

            SqlParameter tableParameter = new SqlParameter
            {
                ParameterName = "@typPOItemCodeMatch",
                SqlDbType = System.Data.SqlDbType.Structured,
                Direction = System.Data.ParameterDirection.Input,
                Value = table,
                TypeName = "dbo.typePOItemCodeMatch"
            };
            List<PoitemCodeMatch> PoitemCodeMatch = await _context.PoitemCodeMatches.FromSqlRaw("exec dbo.spUpdatePOItemCodeMatch @typPOItemCodeMatch", tableParameter).ToListAsync();
                return PoitemCodeMatch;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error updating record");
            }
        }

        /// <summary>
        /// Inserts the posted list through the same JSON-to-DataTable conversion, in one procedure
        /// call.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult<IEnumerable<PoitemCodeMatch>>> PostPOItemCodeMatch(List<PoitemCodeMatch> _PoitemCodeMatch)
        {
            try
            {
            var json = JsonConvert.SerializeObject(_PoitemCodeMatch);
            DataTable table = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));

            SqlParameter tableParameter = new SqlParameter
            {
                ParameterName = "@typPOItemCodeMatch",
                SqlDbType = System.Data.SqlDbType.Structured,
                Direction = System.Data.ParameterDirection.Input,
                Value = table,
                TypeName = "dbo.typePOItemCodeMatch"
            };
            List<PoitemCodeMatch> PoitemCodeMatch = await _context.PoitemCodeMatches.FromSqlRaw("exec dbo.spInsertPOItemCodeMatch @typPOItemCodeMatch", tableParameter).ToListAsync();
                return PoitemCodeMatch;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error inserting record");
            }
        }

        // DELETE: api/POItemCodeMatch
        [HttpDelete]
        public async Task<IActionResult> DeletePOItemCodeMatch()
        {
            try
            {
            // The procedure runs with no arguments, and the client receives the text Success
            // whenever it throws no exception.
            int i = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeletePOItemCodeMatch");
                return Content("Success");
            }
            catch (Exception)
            {
                return StatusCode(500, "Error deleting record");
            }
        }
    }

}
