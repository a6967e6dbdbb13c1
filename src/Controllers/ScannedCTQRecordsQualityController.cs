/*
 * Serves scanned CTQ quality records over HTTP. Reads go through an injected EF Core context, and
 * writes go through a stored procedure. The unfiltered GET runs a stored procedure, while the
 * three filtered GETs narrow by load day, item code and process through LINQ that EF Core
 * translates into SQL. POST turns the posted list into a DataTable and passes it to an insert
 * procedure as a table-valued parameter. The context is the only shared state, and no call order
 * is required.
 */
using System;

using System.Data;

using System.Collections.Generic;

using System.Linq;

using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;

using Microsoft.AspNetCore.Mvc;

using Microsoft.EntityFrameworkCore;

using Microsoft.Data.SqlClient; 

using Newtonsoft.Json;



using Industries_WebApi.Models; 



namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// The [Controller] token takes the class name minus its Controller suffix, giving
    /// api/ScannedCTQRecordsQuality. The GET templates differ by segment count, so one, two or
    /// three segments pick the matching filter.
    /// </summary>
    [Route("api/[Controller]")]

    [ApiController]

    public class ScannedCTQRecordsQualityController : ControllerBase

    {

        /// <summary>
        /// Supplied for each request by dependency injection and used for every query and command
        /// here.
        /// </summary>
        private readonly IndustriesDBContext _context; 

        public ScannedCTQRecordsQualityController(IndustriesDBContext context)

        {

            _context = context; 

        }

        // https://localhost:5001/api/ScannedCTQRecordsQuality

        [HttpGet] 

        public async Task<ActionResult<IEnumerable<ScannedCtqrecordsQuality>>> GetScannedCTQRecordsQuality()    

        {  

            try  

            {

                // The procedure's result set must supply every column the entity maps, with
                // matching names. Otherwise materialization throws and the catch answers 500.
                var ScannedCtqrecordsQualities = await _context.ScannedCtqrecordsQualities 
                        .FromSqlRaw("exec dbo.spSelectScannedCTQRecordsQuality") 
                        .ToListAsync(); 

                return ScannedCtqrecordsQualities; 

            } catch (Exception ex) 
            {

                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record"); 

            }

        } 


        // https://localhost:5001/api/ScannedCTQRecordsQuality/220130/L29253U002401

        [HttpGet("{Loadday}/{Itemcode}")]
        public async Task<ActionResult<IEnumerable<ScannedCtqrecordsQuality>>> GetScannedCTQRecordsQualityWithLoadDayAndItemCode(string Loadday, string Itemcode)    

        {

            // Both values go to SQL as parameters, and equality follows the database collation. No
            // match yields an empty list, returned as 200 with [].
            var ScannedCtqrecordsQualities = await _context.ScannedCtqrecordsQualities 
                    .Where(e => e.LoadDay == Loadday && e.Itemcode == Itemcode)
                    .ToListAsync();

            if (ScannedCtqrecordsQualities == null) {
                
                throw new Exception("Record Not found"); 

            }

            return ScannedCtqrecordsQualities; 

        }

        // https://localhost:5001/api/ScannedCTQRecordsQuality/220130

        [HttpGet("{Loadday}")]

        public async Task<ActionResult<IEnumerable<ScannedCtqrecordsQuality>>> GetScannedCTQRecordsQualityWithLoadDay(string Loadday)    

        {

            // The load-day string is used as given; no format check runs before the query.
            var ScannedCtqrecordsQualities = await _context.ScannedCtqrecordsQualities 
                    .Where(e => e.LoadDay == Loadday) 
                    .ToListAsync();

            if (ScannedCtqrecordsQualities == null) {
                
                throw new Exception("Record Not found"); 

            }

            return ScannedCtqrecordsQualities; 

        }




        // https://localhost:5001/api/ScannedCTQRecordsQuality/220130/L29253U002401/WINDOW_SEAL

        [HttpGet("{Loadday}/{Itemcode}/{Process}")]
        public async Task<ActionResult<IEnumerable<ScannedCtqrecordsQuality>>> GetScannedCTQRecordsQualityWithLoadDayItemCodeAndProcess(string Loadday, string Itemcode, string Process)    

        {

            // A row is returned only when all three columns match.
            var ScannedCtqrecordsQualities = await _context.ScannedCtqrecordsQualities 
                    .Where(e => e.LoadDay == Loadday && e.Itemcode == Itemcode && e.Process == Process )
                    .ToListAsync();

            if (ScannedCtqrecordsQualities == null) {
                
                throw new Exception("Record Not found"); 

            }

            return ScannedCtqrecordsQualities; 

        }




        // https://localhost:5001/api/ScannedCTQRecordsQuality

        [HttpPost]
        public async Task<ActionResult<IEnumerable<ScannedCtqrecordsQuality>>> PostScannedCTQRecordsQualityController(List<ScannedCtqrecordsQuality>  _ScannedCtqrecordsQuality)  { 


            try 
            {

                // Serializing and reading back as a DataTable creates one column per JSON
                // property, named after the model's properties and in their declared order.
                string myBody = JsonConvert.SerializeObject(_ScannedCtqrecordsQuality);

                DataTable dtBody = (DataTable)JsonConvert.DeserializeObject(myBody, (typeof(DataTable))); 

                // SqlClient maps DataTable columns to the table type by position, so the model's
                // property order must line up with dbo.typeScannedCTQRecordsQuality.
                var TVPScannedCTQRecordsQuality = new SqlParameter("@typScannedCTQRecordsQuality", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dtBody,
                    TypeName = "dbo.typeScannedCTQRecordsQuality"
                };        

                // ExecuteSqlRawAsync yields the affected-row count the server reports for the
                // procedure.
                var results = await _context.Database
                    .ExecuteSqlRawAsync("exec dbo.spInsertScannedCTQRecordsQuality @typScannedCTQRecordsQuality", TVPScannedCTQRecordsQuality); 

                // The body is an empty list whatever was inserted, so callers learn success from
                // the 200 status alone.
                return new List<ScannedCtqrecordsQuality>();

            } 
            
            catch (Exception ex) 
            {

                    // Any failure in conversion or execution, such as a column type that doesn't
                    // fit the table type, ends here as 500 with a fixed message.
                    return StatusCode(StatusCodes.Status500InternalServerError, "Error inserting record"); 
            }

        }

    }
}
