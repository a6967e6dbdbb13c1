/*
 * An ASP.NET Core API controller that reads and bulk-inserts scanned physical quantity acceptance
 * quality rows through an EF Core context. The unfiltered GET runs a stored procedure. The two
 * filtered GETs query the entity set by load day, and optionally by item code as well. POST turns
 * the posted list into a DataTable through a JSON round trip and sends it to an insert procedure
 * as a table-valued parameter. Every action catches any exception and answers with status 500 and
 * a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using Newtonsoft.Json;
using Microsoft.Data.SqlClient;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class ScannedPhysicalQtyAcceptanceQualityController : ControllerBase
    {
        /// <summary>
        /// Supplied by dependency injection and used by every action in this controller.
        /// </summary>
        private readonly IndustriesDBContext _context;

        public ScannedPhysicalQtyAcceptanceQualityController(IndustriesDBContext context)
        {
            _context = context;
        }

        // GET: api/ScannedPhysicalQtyAcceptanceQuality
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedPhysicalQtyAcceptanceQuality>>> GetScannedPhysicalQtyAcceptanceQuality()
        {
            try
            {
                // The procedure's result columns must map onto the entity's properties, because
                // FromSqlRaw materialises them as ScannedPhysicalQtyAcceptanceQuality rows when
                // ToListAsync runs.
                return await _context.ScannedPhysicalQtyAcceptanceQualities.FromSqlRaw("exec dbo.spSelectScannedPhysicalQtyAcceptanceQuality").ToListAsync();
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
            
        }


        // GET: api/ScannedPhysicalQtyAcceptanceQuality/{Loadday}/{Itemcode}
        [HttpGet("{Loadday}/{Itemcode}")]
        public async Task<ActionResult<IEnumerable<ScannedPhysicalQtyAcceptanceQuality>>> GetScannedPhysicalQtyAcceptanceQualityWithLoadDayAndItemCode(string Loadday, string Itemcode)
        {
            try
            {
                // Both keys must match exactly. When no row matches, ToListAsync yields an empty
                // list, so the caller receives an empty array with status 200.
                var entities = await _context.ScannedPhysicalQtyAcceptanceQualities.Where(e => e.LoadDay == Loadday && e.Itemcode == Itemcode).ToListAsync();
                if (entities == null)
                    throw new Exception("Record Not found");
                return entities;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
            
        }
        // GET: api/ScannedPhysicalQtyAcceptanceQuality/{Loadday}
        [HttpGet("{Loadday}")]
        public async Task<ActionResult<IEnumerable<ScannedPhysicalQtyAcceptanceQuality>>> GetScannedPhysicalQtyAcceptanceQualityWithLoadDay(string Loadday)
        {
            try
            {
                // This route has a single segment, so it does not clash with the two-segment load
                // day and item code route above.
                var entities = await _context.ScannedPhysicalQtyAcceptanceQualities.Where(e => e.LoadDay == Loadday).ToListAsync();
                if (entities == null)
                    throw new Exception("Record Not found");
                return entities;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }

        }

        // Post: api/ScannedPhysicalQtyAcceptanceQuality
        [HttpPost]
        public async Task<ActionResult<IEnumerable<ScannedPhysicalQtyAcceptanceQuality>>> PostScannedPhysicalQtyAcceptanceQuality(List<ScannedPhysicalQtyAcceptanceQuality> _ScannedPhysicalQtyAcceptanceQuality)
        {
            try
            {
                //Fist we've to serialize the data into JSON SO to get proper format for what our DB pass to achive Bulk insert (what our DB is expecting to recive)
                string json = JsonConvert.SerializeObject(_ScannedPhysicalQtyAcceptanceQuality);

                //Then deeserialize into table format what our DB table struct
                var dt = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));

                // A Structured parameter with a TypeName sends the whole DataTable as one
                // table-valued parameter. SQL Server matches its columns by position, so the
                // model's property order must line up with dbo.typeScannedPhysicalQtyAcceptance.
                SqlParameter typScannedPhysicalQtyAcceptance = new SqlParameter("@typScannedPhysicalQtyAcceptance", System.Data.SqlDbType.Structured)
                {
                    Direction = System.Data.ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeScannedPhysicalQtyAcceptance"
                };

                // All posted rows are inserted in a single database round trip.
                int affected = await _context.Database.ExecuteSqlRawAsync("exec dbo.spInsertScannedPhysicalQtyAcceptanceQuality @typScannedPhysicalQtyAcceptance" , typScannedPhysicalQtyAcceptance);
                // On success the response body is always an empty list, whatever number of rows
                // was inserted.
                return new List<ScannedPhysicalQtyAcceptanceQuality>();
            }
            catch (Exception)
            {
                // Catches serialization and SQL failures alike.
                return StatusCode(500, "Error inserting record");
            }
        }
    }
}
