/*
 * Serves scanned records over HTTP. Reads go through the EF Core context: the full list comes from
 * a stored procedure, and the per-day views come from LINQ filters on load day and item code.
 * Writes bypass the context. The posted list is serialized to JSON, converted to a DataTable and
 * passed as a table-valued parameter to an insert procedure. That call runs on its own SQL
 * connection built from the configured connection string, and each value in the procedure's
 * "Result" column comes back as one string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Industries_WebApi.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace Industries_WebApi.Controllers
{
    [Route("api/[Controller]")]
    [ApiController]
    public class ScannedRecordsController : ControllerBase
    {
        private readonly IndustriesDBContext _context;
        private readonly string _connectionString;

        public ScannedRecordsController(IndustriesDBContext context, IConfiguration configuration)
        {
            _context = context;
            // Only the POST action uses this string, opening a separate connection instead of the
            // context's.
            _connectionString = configuration.GetConnectionString("IndustriesDBConnection");
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedRecord>>> GetScannedRecords()
        {
            try
            {
                // FromSqlRaw maps the procedure's result set onto ScannedRecord, so the
                // procedure's columns must match the entity's properties.
                List<ScannedRecord> records = await _context.ScannedRecords.FromSqlRaw("exec dbo.spSelectScannedRecords").ToListAsync();
                return records;
            }

            catch (Exception)
            {
                return StatusCode(500, "Error creating record");

            }
        }

        [HttpGet("{Loadday}/{Itemcode}")]
        public async Task<ActionResult<IEnumerable<ScannedRecord>>> GetScannedRecordsWithLoadDayAndItemCode(string Loadday, string Itemcode)
        {
            // Both filters are exact string comparisons run in the database, and when nothing
            // matches the response is an empty list.
            List<ScannedRecord> items = await _context.ScannedRecords.Where(e => e.LoadDay == Loadday && e.Itemcode == Itemcode).ToListAsync();
            if (items == null)
            {
                throw new Exception("Record Not found");
            }

            return items;
        }
        [HttpGet("{Loadday}")]

        public async Task<ActionResult<IEnumerable<ScannedRecord>>> GetScannedRecordsWithLoadDay(string Loadday)
        {
            List<ScannedRecord> items = await _context.ScannedRecords.Where(e => e.LoadDay == Loadday).ToListAsync();
            if (items == null)
            {
                throw new Exception("Record Not found");
            }

            return items;
        }

        [HttpPost]
        public async Task<ActionResult<IEnumerable<string>>> PostScannedRecords(List<ScannedRecord> _ScannedRecord)
        {
            try
            {
                string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(_ScannedRecord);
                // The DataTable's columns come from the serialized property names, and this table
                // becomes the table-valued parameter, so its columns must line up with the
                // procedure's table type.
                System.Data.DataTable ScannedRecords = (System.Data.DataTable)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonString, typeof(System.Data.DataTable));
                using (Microsoft.Data.SqlClient.SqlConnection sqlConnection1 = new Microsoft.Data.SqlClient.SqlConnection(_connectionString))
                using (Microsoft.Data.SqlClient.SqlCommand cmd = new Microsoft.Data.SqlClient.SqlCommand("dbo.spInsertScannedRecords", sqlConnection1))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@typScannedRecords", ScannedRecords);
                    List<String> results = new List<string>();
                    await sqlConnection1.OpenAsync();

                    using (Microsoft.Data.SqlClient.SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        while (await reader.ReadAsync())
                        {
                            // A DBNull result becomes a null entry in the list, not an empty
                            // string.
                            var value = Convert.IsDBNull(reader["Result"]) ? null : reader["Result"].ToString();
                            results.Add(value);
                        }
                    return results;
                }
            }
            catch (Exception)
            {
                // Any failure in serializing, connecting or executing returns this same 500
                // message.
                return StatusCode(500, "Error creating record");
            }
        }
    }
}
