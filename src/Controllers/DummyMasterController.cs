/*
 * Exposes the DummyMaster records as a REST API backed by the injected EF Core context. Reads
 * either call a stored procedure or filter the table with LINQ. Writes send the whole posted list
 * to a stored procedure as one table-valued parameter, and the rows that procedure returns become
 * the response. Procedure-backed actions catch every exception and answer 500 with a fixed
 * message, while the LINQ reads let exceptions propagate to the framework.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using System.Net.Http;
using System.Data;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using System.Transactions;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class DummyMasterController : ControllerBase
    {
        /// <summary>
        /// Supplied by dependency injection through the constructor, and used by every action
        /// below.
        /// </summary>
        private readonly IndustriesDBContext _context;
        public DummyMasterController(IndustriesDBContext context)
        {
            _context = context;
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<DummyMaster>>> GetDummyMaster()
        {
            try
            {
                // FromSqlRaw maps the procedure's result set onto DummyMaster, so that set has to
                // supply the entity's mapped columns. Any failure here, even though this is a
                // read, returns 500 with the text "Error creating record".
                var _DummyMaster = await _context.DummyMasters.FromSqlRaw("exec dbo.spSelectDummyMaster").ToListAsync();
                return _DummyMaster;
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }

        [HttpGet("{Loadday}")]
        public async Task<ActionResult<IEnumerable<DummyMaster>>> GetDummyMaster(string Loadday)
        {
            // Compares PlanningLoadDay by equality with the route value. ToListAsync yields an
            // empty list when nothing matches, so an unknown day returns 200 with an empty array.
            var _DummyMaster = await _context.DummyMasters.Where(e => e.PlanningLoadDay == Loadday).ToListAsync();
            if (_DummyMaster == null)
            {
                throw new Exception("Record Not found");
            }
            return _DummyMaster;
        }

        [HttpGet("{Loadday}/{Itemcode}")]
        public async Task<ActionResult<IEnumerable<DummyMaster>>> GetDummyMasterWithLoadDayAndItemCode(string Loadday,string Itemcode)
        {
            // Unlike the single-segment route, this one filters on CustomerServiceLoadDay, and
            // both the day and the item code must match.
            var _DummyMaster = await _context.DummyMasters.Where(e => e.CustomerServiceLoadDay == Loadday && e.ItemcodeforLoading == Itemcode).ToListAsync();
            if (_DummyMaster == null)
            {
                throw new Exception("Record Not found");
            }
            return _DummyMaster;
        }

        [HttpPost]
        public async Task<ActionResult<IEnumerable<DummyMaster>>> PostDummyMaster(List<DummyMaster> _DummyMaster)
        {
            try
            {
                // Round-tripping through JSON builds a DataTable with one column per serialized
                // property and one row per list item. For example, three posted items become three
                // rows.
                string Jsondata = JsonConvert.SerializeObject(_DummyMaster);
                DataTable dt = (DataTable)JsonConvert.DeserializeObject(Jsondata, (typeof(DataTable)));
                // A Structured parameter with TypeName sends the DataTable as a table-valued
                // parameter of the database type dbo.typeDummyMaster.
                SqlParameter param = new SqlParameter("@typDummyMaster", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeDummyMaster"
                };
                // The procedure receives all rows in one call, and the rows it selects back are
                // returned to the caller.
                var _DummyMasterReturn = await _context.DummyMasters.FromSqlRaw("exec dbo.spInsertDummyMaster @typDummyMaster", param).ToListAsync();
                return _DummyMasterReturn;
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }

        [HttpPut("{Loadday}")]
        public async Task<ActionResult<IEnumerable<DummyMaster>>> PutDummyMaster(string Loadday, [FromBody] List<DummyMaster> _DummyMaster)
        {
            try
            {
                string Jsondata = JsonConvert.SerializeObject(_DummyMaster);
                DataTable dt = (DataTable)JsonConvert.DeserializeObject(Jsondata, (typeof(DataTable)));
                // Both parameters are named in the exec text below: the table comes from the body
                // and the day comes from the route.
                SqlParameter[] param = new SqlParameter[]{ 
                    new SqlParameter("@typDummyMaster", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeDummyMaster"
                },
                new SqlParameter("@Loadday", SqlDbType.VarChar)
                    {
                        Direction = ParameterDirection.Input,
                        Value = Loadday
                    }
                };
                // The same serialized list is passed as in the other writes, together with the
                // route's load day, to a separate update procedure.
                var _DummyMasterReturn = await _context.DummyMasters.FromSqlRaw("exec dbo.spUpdateDummyPOLoadday @typDummyMaster,@Loadday", param).ToListAsync();
                return _DummyMasterReturn;
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }

        /// <summary>
        /// The empty route template separates this overload from PUT with a load day, and it sends
        /// only the table parameter.
        /// </summary>
        [HttpPut()]
        public async Task<ActionResult<IEnumerable<DummyMaster>>> PutDummyMaster([FromBody] List<DummyMaster> _DummyMaster)
        {
            try
            {
                string Jsondata = JsonConvert.SerializeObject(_DummyMaster);
                DataTable dt = (DataTable)JsonConvert.DeserializeObject(Jsondata, (typeof(DataTable)));
                SqlParameter param = new SqlParameter("@typDummyMaster", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeDummyMaster"
                };
                var _DummyMasterReturn = await _context.DummyMasters.FromSqlRaw("exec dbo.spUpdateDummyMaster @typDummyMaster", param).ToListAsync();
                return _DummyMasterReturn;
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error updating record");
            }
        }



        [HttpDelete]
        public async Task<IActionResult> DeleteDummyMaster()
        {
            try
            {
                // The procedure takes no arguments. The plain-text "Success" reply does not depend
                // on the affected-row count that ExecuteSqlRawAsync returns.
                int result = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteDummyMaster");
                return Content("Success");
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error deleting record");
            }
        }
    }
}
