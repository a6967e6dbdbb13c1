/*
 * Exposes scanned physical-quantity acceptance rows over HTTP through the injected database
 * context. Reads either run a stored procedure that returns every row or filter the entity set by
 * LoadDay and Itemcode through LINQ, which Entity Framework turns into SQL. Writes take a list of
 * rows, pass it through JSON into a DataTable, and send that table as one table-valued parameter
 * to an insert procedure, so the whole batch goes in a single call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class ScannedPhysicalQtyAcceptanceProductionController : ControllerBase
    {
        /// <summary>
        /// Supplied through the constructor; every action queries or executes against it directly.
        /// </summary>
        private readonly IndustriesDBContext _context;

        public ScannedPhysicalQtyAcceptanceProductionController(IndustriesDBContext context)
        {
            _context = context;
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedPhysicalQtyAcceptanceProduction>>> GetScannedPhysicalQtyAcceptanceProduction()
        {
            try
            {
                // FromSqlRaw maps the procedure's result columns onto the entity by name, so the
                // procedure must return a column for each mapped property.
                List<ScannedPhysicalQtyAcceptanceProduction> _ScannedPhysicalQtyAcceptanceProduction = await _context.ScannedPhysicalQtyAcceptanceProductions.FromSqlRaw("exec dbo.spSelectScannedPhysicalQtyAcceptanceProduction").ToListAsync();
                return _ScannedPhysicalQtyAcceptanceProduction;
            }
            catch (Exception ex)
            {
                // Any failure becomes a 500 with a fixed text body, and the exception detail is
                // not sent to the caller.
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }

        [HttpGet("{Loadday}/{Itemcode}")]
        public async Task<ActionResult<IEnumerable<ScannedPhysicalQtyAcceptanceProduction>>> GetScannedPhysicalQtyAcceptanceProductionWithLoadDayAndItemCode(string Loadday, string Itemcode)
        {
            // Both route values must match exactly; when nothing matches, the result is an empty
            // list and the response is 200 with an empty array.
            List<ScannedPhysicalQtyAcceptanceProduction> _ScannedPhysicalQtyAcceptanceProduction = await _context.ScannedPhysicalQtyAcceptanceProductions.Where(e => e.LoadDay == Loadday && e.Itemcode == Itemcode).ToListAsync();
            if (_ScannedPhysicalQtyAcceptanceProduction == null)
            {
                throw new Exception("Record Not found");
            }
            return _ScannedPhysicalQtyAcceptanceProduction;
        }

        [HttpGet("{Loadday}")]
        public async Task<ActionResult<IEnumerable<ScannedPhysicalQtyAcceptanceProduction>>> GetScannedPhysicalQtyAcceptanceProductionWithLoadDay(string Loadday)
        {
            // This has no try/catch, so any database error escapes the action instead of producing
            // the 500 body.
            List<ScannedPhysicalQtyAcceptanceProduction> _ScannedPhysicalQtyAcceptanceProduction = await _context.ScannedPhysicalQtyAcceptanceProductions.Where(e => e.LoadDay == Loadday).ToListAsync();
            if (_ScannedPhysicalQtyAcceptanceProduction == null)
            {
                throw new Exception("Record Not found");
            }
            return _ScannedPhysicalQtyAcceptanceProduction;
        }

        [HttpPost]
        public async Task<ActionResult<IEnumerable<ScannedPhysicalQtyAcceptanceProduction>>> PostScannedPhysicalQtyAcceptanceProduction(List<ScannedPhysicalQtyAcceptanceProduction> _ScannedPhysicalQtyAcceptanceProduction)
        {
            try
            {
                // Serializing and then deserializing into a DataTable gives one column per JSON
                // property, in the order the serializer writes them.
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(_ScannedPhysicalQtyAcceptanceProduction);

                DataTable table = (DataTable)JsonConvert.DeserializeObject(json, (typeof(DataTable)));

                // Structured with a TypeName makes SqlClient send the DataTable as a table-valued
                // parameter of that server type, with columns matched by position.
                SqlParameter paramScannedPhysicalQtyAcceptanceProduction = new SqlParameter("@typScannedPhysicalQtyAcceptance", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = table,
                    TypeName = "dbo.typeScannedPhysicalQtyAcceptance"
                };

                int result = await _context.Database.ExecuteSqlRawAsync("exec dbo.spInsertScannedPhysicalQtyAcceptanceProduction @typScannedPhysicalQtyAcceptance", paramScannedPhysicalQtyAcceptanceProduction);
                // On success the caller gets an empty list, not the inserted rows, and the
                // procedure's row count is not returned.
                return new List<ScannedPhysicalQtyAcceptanceProduction>();

            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record");
            }
        }

    }
}
