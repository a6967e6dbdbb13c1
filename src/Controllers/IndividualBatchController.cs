/*
 * Exposes individual batch records over HTTP, with stored procedures doing most of the database
 * work through the injected context. Listing all records, inserting, updating and deleting each
 * run a procedure. Lookup by item code filters the entity set with a query instead. Insert and
 * update turn the posted list into a DataTable and send it as one table-valued parameter, so a
 * whole batch travels in a single call. Those four procedure calls catch any exception and answer
 * with status 500 and fixed text, so the exception details never reach the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using Microsoft.Data.SqlClient;
using System.Data;
using Newtonsoft.Json;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class IndividualBatchController : ControllerBase
    {
        private readonly IndustriesDBContext _context;
        public IndividualBatchController(IndustriesDBContext context)
        {
            _context = context;
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<IndividualBatch>>> GetIndividualBatch()
        {
            try
            {
                // The procedure's result set must carry the columns of IndividualBatch, because
                // FromSqlRaw maps each row onto that entity.
                List<IndividualBatch> individualBatches = await _context.IndividualBatches.FromSqlRaw("exec dbo.spSelectIndividualBatch").ToListAsync();
                return individualBatches;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        [HttpGet("{Itemcode}")]
        public async Task<ActionResult<IEnumerable<IndividualBatch>>> GetIndividualBatch(string Itemcode)
        {
            // The route value is compared with Partnumber. When nothing matches, the result is an
            // empty list, which is returned as an empty array.
            List<IndividualBatch> individualBatches = await _context.IndividualBatches.Where(e => e.Partnumber == Itemcode).ToListAsync();
            if (individualBatches == null)
                throw new Exception("Record Not found");
            return individualBatches;
        }

        [HttpPost]
        public async Task<ActionResult<IEnumerable<IndividualBatch>>> PostIndividualBatch(List<IndividualBatch> _IndividualBatch)
        {
            try
            {
                string jsonStr = JsonConvert.SerializeObject(_IndividualBatch);
                // The JSON round trip builds the DataTable's columns from the serialized property
                // names, in property order. A table-valued parameter matches columns by position,
                // so that order must line up with dbo.typeIndividualBatch.
                DataTable dt = (DataTable)JsonConvert.DeserializeObject(jsonStr, (typeof(DataTable)));
                SqlParameter parameter = new SqlParameter("@typIndividualBatch", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeIndividualBatch"
                };

                // Rows come back through the same entity mapping, so the insert procedure must
                // select rows shaped like IndividualBatch.
                List<IndividualBatch> individualBatches = await _context.IndividualBatches
                .FromSqlRaw("exec dbo.spInsertIndividualBatch @typIndividualBatch",
                parameter).ToListAsync();

                return individualBatches;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error inserting record");
            }
        }
        [HttpPut]
        public async Task<ActionResult<IEnumerable<IndividualBatch>>> PutIndividualBatch([FromBody] List<IndividualBatch> _IndividualBatch)
        {
            try
            {
                string jsonStr = JsonConvert.SerializeObject(_IndividualBatch);
                DataTable dt = (DataTable)JsonConvert.DeserializeObject(jsonStr, (typeof(DataTable)));
                SqlParameter parameter = new SqlParameter("@typIndividualBatch", SqlDbType.Structured)
                {
                    Direction = ParameterDirection.Input,
                    Value = dt,
                    TypeName = "dbo.typeIndividualBatch"
                };

                // This follows the insert path step for step, but the rows go to the update
                // procedure instead.
                List<IndividualBatch> individualBatches = await _context.IndividualBatches
                .FromSqlRaw("exec dbo.spUpdateIndividualBatch @typIndividualBatch",
                parameter).ToListAsync();
                return individualBatches;
            }
            catch (Exception)
            {
                return StatusCode(500, "Error updating record");
            }
        }

        [HttpDelete]
        public async Task<IActionResult> DeleteIndividualBatch()
        {
            try
            {
                // The procedure takes no arguments, so what it removes is decided inside it.
                // "Success" is returned whatever row count it reports.
                int result = await _context.Database.ExecuteSqlRawAsync("exec dbo.spDeleteIndividualBatch");
                return Content("Success");
            }
            catch (Exception)
            {
                return StatusCode(500, "Error deleting record");
            }
        }
    }
}
