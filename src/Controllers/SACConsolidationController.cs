/*
 * Runs a stored procedure with an item code and quantity taken from the URL and returns its rows
 * as a list of SACReport. Each request opens its own SQL connection, reads every row into memory,
 * and returns the whole list. Any exception becomes a 500 response.
 */
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Industries_WebApi.Controllers
{
    public class SACConsolidationController : ControllerBase
    {
        private readonly IndustriesDBContext _context;
        private readonly string _connectionString;

        /// <summary>
        /// The connection string is read once, when the controller is built. Every request then
        /// uses that same string to open a fresh connection.
        /// </summary>
        public SACConsolidationController(IndustriesDBContext context, Microsoft.Extensions.Configuration.IConfiguration configuration)
        {
            _context = context;
            _connectionString = configuration.GetConnectionString("IndustriesDBConnection");
        }

        /// <summary>
        /// The [Controller] and [action] tokens take the class name minus "Controller" and the
        /// method name. For example, GET api/SACConsolidation/SACConsolidateReport/ABC/5 passes
        /// "ABC" and 5.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Qty}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<SACReport>>> SACConsolidateReport(string Itemcode, int Qty)
        {
            try
            {
                using (var conn = new SqlConnection(_connectionString))
                using (var cmd = new SqlCommand("dbo.spSAConsolidateReport", conn))
                {
                    // With StoredProcedure set, the command text is run as a procedure name and
                    // the parameters below are bound by name.
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@POitemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@POqty", Qty);
                    List<SACReport> report = new List<SACReport>();
                    await conn.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each column is checked for DBNull so that SQL NULL becomes null. The
                            // (int?) casts unbox directly, so Qty and lc1 must come back as SQL
                            // int, or the cast throws into the catch. lc2 is turned into a string
                            // whatever its type.
                            report.Add(new SACReport()
                            {
                                AssemblyNumber = Convert.IsDBNull(reader["AssemblyNumber"]) ? null : reader["AssemblyNumber"].ToString(),
                                AssemblyDescription = Convert.IsDBNull(reader["AssemblyDescription"]) ? null : reader["AssemblyDescription"].ToString(),
                                Itemcode = Convert.IsDBNull(reader["Itemcode"]) ? null : reader["Itemcode"].ToString(),
                                ItemcodeDescription = Convert.IsDBNull(reader["ItemcodeDescription"]) ? null : reader["ItemcodeDescription"].ToString(),
                                Qty = Convert.IsDBNull(reader["Qty"]) ? null : (int?)reader["Qty"],
                                lc1 = Convert.IsDBNull(reader["lc1"]) ? null : (int?)reader["lc1"],
                                lc2 = Convert.IsDBNull(reader["lc2"]) ? null : reader["lc2"].ToString()
                            });
                        }
                    }
                    // An empty result set still returns 200 with an empty list. The reader is
                    // already closed here, and leaving the using blocks disposes the command and
                    // the connection.
                    return report;
                }
            }
            catch (Exception ex)
            {
                // Every failure lands here as a 500 with fixed text. That covers a failed open, an
                // error from the procedure, or a bad cast.
                return StatusCode(500, "Error creating record");
            }
        }
    }
}
