/*
 * Serves HTTP endpoints that read, insert, update and delete NestingMaster rows, plus a bulk
 * insert of DummyNestingMaster rows, all through the injected EF Core context. Reads run either a
 * stored procedure mapped onto the NestingMasters set or a LINQ filter on PlanningLoadDay. Each
 * insert and update endpoint turns its rows into a DataTable by a JSON round trip and passes it to
 * a stored procedure as a table-valued parameter. Those endpoints answer with an empty list on
 * success and a 500 with a fixed message on any exception.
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
    public class NestingMasterController : ControllerBase
    {
        /// <summary>
        /// Supplied through the constructor; every action queries or executes through this one
        /// context.
        /// </summary>
        private readonly IndustriesDBContext _context;

        public NestingMasterController(IndustriesDBContext context)
        {
            _context = context;
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<NestingMaster>>> GetNestingMaster()
        {
            try
            {
                // FromSqlRaw maps the procedure's result set onto NestingMaster, so its columns
                // must match the entity's mapped properties.
                List<NestingMaster> _NestingMaster = await _context.NestingMasters.FromSqlRaw("exec dbo.spSelectNestingMaster").ToListAsync();
                return _NestingMaster;
            }
            catch (Exception ex)
            {
                // Any failure, including a column mismatch, becomes a 500 with fixed text; the
                // exception detail is not sent to the caller.
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }

        [HttpGet("{Loadday}")]
        public async Task<ActionResult<IEnumerable<NestingMaster>>> GetNestingMaster(string Loadday)
        {
            // Exact string match on PlanningLoadDay; when nothing matches, ToListAsync yields an
            // empty list and the caller gets 200 with [].
            var result = await _context.NestingMasters.Where(e => e.PlanningLoadDay == Loadday).ToListAsync();
            if (result == null)
            {
                throw new Exception("Record Not found");
            }
            return result;
        }

        [Route("[action]")]
        [HttpPost]
        public async Task<ActionResult<IEnumerable<DummyNestingMaster>>> PostDummyNestingMaster(List<DummyNestingMaster> _DummyNestingMaster)
        {
            try
            {
                // Serializing gives a JSON array with one object per item; Newtonsoft's DataTable
                // conversion then builds one row per object and one column per serialized
                // property, so two posted items become a two-row table.
                string jsonarray = JsonConvert.SerializeObject(_DummyNestingMaster);
                System.Data.DataTable dt = (DataTable)JsonConvert.DeserializeObject(jsonarray, (typeof(DataTable)));
                // Structured plus TypeName makes this a table-valued parameter; the name must
                // match a user-defined table type in the database.
                SqlParameter parameter = new SqlParameter("@typDummyNestingMaster", System.Data.SqlDbType.Structured)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeDummyNestingMaster"
                };

                // The affected-row count is not used; the response is an empty list whatever the
                // procedure did.
                int result = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDummyInsertNestingMaster @typDummyNestingMaster", parameter);
                return new List<DummyNestingMaster>();
            }
            catch (System.Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }

        [Route("[action]")]
        [HttpPost]
        public async Task<ActionResult<IEnumerable<NestingMaster>>> PostNestingMaster(List<NestingMaster> _NestingMaster)
        {
            try
            {
                // Same JSON-to-DataTable step as the dummy insert, so the table's columns follow
                // NestingMaster's serialized properties.
                string jsonarray = JsonConvert.SerializeObject(_NestingMaster);
                System.Data.DataTable dt = (DataTable)JsonConvert.DeserializeObject(jsonarray, (typeof(DataTable)));
                SqlParameter parameter = new SqlParameter("@typNestingMaster", System.Data.SqlDbType.Structured)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeNestingMaster"
                };

                int result = await _context.Database.ExecuteSqlRawAsync("exec dbo.spInsertNestingMaster @typNestingMaster", parameter);
                return new List<NestingMaster>();
            }
            catch (System.Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }

        [HttpPut("{Loadday}")]
        public async Task<ActionResult<IEnumerable<NestingMaster>>> PutNestingMaster(string Loadday, [FromBody] NestingMaster _NestingMaster)
        {
            try
            {
                // The route key must equal the body's load day: PUT .../X with PlanningLoadDay "Y"
                // returns 400 before the database is touched.
                if (Loadday != _NestingMaster.PlanningLoadDay)
                {
                    return BadRequest();
                }
                else
                {
                    // Runs a synchronous existence query; if no row has this load day the request
                    // ends with 404.
                    var result = _context.NestingMasters.Any(e => e.PlanningLoadDay == Loadday);
                    if (result == false)
                    {
                        return NotFound();
                    }
                    else
                    {
                        // The single item is wrapped in a list so it serializes as a JSON array,
                        // which the DataTable conversion needs, and so it fits the same table type
                        // as the bulk endpoints.
                        List<NestingMaster> _NestingMasterC = new List<NestingMaster>();
                        _NestingMasterC.Add(_NestingMaster);

                        string jsonarray = JsonConvert.SerializeObject(_NestingMasterC);
                        System.Data.DataTable dt = (DataTable)JsonConvert.DeserializeObject(jsonarray, (typeof(DataTable)));
                        SqlParameter parameter = new SqlParameter("@typNestingMaster", System.Data.SqlDbType.Structured)
                        {
                            Direction = System.Data.ParameterDirection.Input,
                            Value = dt,
                            TypeName = "dbo.typeNestingMaster"
                        };

                        int output = await _context.Database.ExecuteSqlRawAsync("exec dbo.spUpdateNestingMaster @typNestingMaster", parameter);
                        return new List<NestingMaster>();
                    }
                }
            }
            catch (System.Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }

        /// <summary>
        /// Unlike the keyed overload, this one does no key or existence check; the whole posted
        /// list goes straight to the update procedure.
        /// </summary>
        [HttpPut]
        public async Task<ActionResult<IEnumerable<NestingMaster>>> PutNestingMaster([FromBody] List<NestingMaster> _NestingMaster)
        {
            try
            {
                string jsonarray = JsonConvert.SerializeObject(_NestingMaster);
                System.Data.DataTable dt = (DataTable)JsonConvert.DeserializeObject(jsonarray, (typeof(DataTable)));
                SqlParameter parameter = new SqlParameter("@typNestingMaster", System.Data.SqlDbType.Structured)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeNestingMaster"
                };

                int result = await _context.Database.ExecuteSqlRawAsync("exec dbo.spUpdateNestingMaster @typNestingMaster", parameter);
                return new List<NestingMaster>();
            }
            catch (System.Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }

        [HttpDelete]
        public async Task<IActionResult> DeleteNestingMaster()
        {
            try
            {
                // The procedure gets no parameters, so which rows it removes is decided entirely
                // inside it; success returns the plain text "Success".
                int value = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteNestingMaster");
                return Content("Success");
            }
            catch (System.Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error deleting record");
            }
        }
    }
}
