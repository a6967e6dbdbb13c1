/*
 * Four GET endpoints run stored procedures that take the same three string filters (Loadday,
 * Itemcode, Process) and return a single column of results. Each opens its own connection from the
 * controller's _connectionString and binds the three query values as parameters. It then reads
 * every row into a list of strings and returns that list as the JSON body. The endpoints share no
 * state and need no particular call order. Any exception is caught and turned into a 500 with a
 * fixed message.
 */
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Threading.Tasks;
using static System.Net.WebRequestMethods;


namespace Industries_WebApi.Controllers
{
    public partial class MiscellaneousController : ControllerBase
    {
        


        /// <summary>
        /// Returns the TotalCount column of each row from
        /// dbo.spSelectScannedCTQProductionRecordsCount, in the order the procedure returns the
        /// rows.
        /// </summary>
        [HttpGet]
        [Route("api/[Controller]/[action]")]
        async public Task<ActionResult<IEnumerable<string>>> GetScanInspectionCountInCTQ(string Loadday, string Itemcode, string Process)
        {
            try
            {
                // The using declarations dispose the connection and command when the method exits,
                // including through the return inside the reader loop; the braces below only form
                // a plain block.
                using var connection = new SqlConnection(_connectionString);
                using var command = new SqlCommand("dbo.spSelectScannedCTQProductionRecordsCount", connection);
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Loadday);
                    command.Parameters.AddWithValue("@Itemcode", Itemcode);
                    command.Parameters.AddWithValue("@Process", Process);
                    List<string> values = new List<string>();
                    // The connection must be open before ExecuteReaderAsync, so it is opened only
                    // once the command and its parameters are fully built.
                    await connection.OpenAsync();
                    using SqlDataReader dr = await command.ExecuteReaderAsync();
                    {
                        while (await dr.ReadAsync())
                        {
                            // A DBNull cell becomes a null entry rather than being skipped, so the
                            // list keeps one entry per row; for example, rows 12 and NULL give
                            // ["12", null].
                            var value = Convert.IsDBNull(dr["TotalCount"]) ? null : dr["TotalCount"].ToString();

                            values.Add(value);
                        }
                        // If no rows come back, the caller gets an empty list with status 200, not
                        // an error.
                        return values;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message says "creating record" even though this endpoint only reads.
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Same flow as GetScanInspectionCountInCTQ, but it reads the Display column from
        /// dbo.spSelectScannedCTQProductionResult.
        /// </summary>
        [HttpGet]
        [Route("api/[Controller]/[action]")]
        async public Task<ActionResult<IEnumerable<string>>> GetProductionPhysicalQuantity(string Loadday, string Itemcode, string Process)
        {
            try
            {
                using var connection = new SqlConnection(_connectionString);
                using var command = new SqlCommand("dbo.spSelectScannedCTQProductionResult", connection);
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Loadday);
                    command.Parameters.AddWithValue("@Itemcode", Itemcode);
                    command.Parameters.AddWithValue("@Process", Process);
                    List<string> values = new List<string>();
                    await connection.OpenAsync();
                    using SqlDataReader dr = await command.ExecuteReaderAsync();
                    {
                        while (await dr.ReadAsync())
                        {
                            // Display is read by name, so a result set without that column throws
                            // and ends in the 500 response below.
                            var value = Convert.IsDBNull(dr["Display"]) ? null : dr["Display"].ToString();
                            values.Add(value);
                        }
                        return values;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures while opening, executing or reading all land here, and no partly filled
                // list is returned; the exception itself is not included in the response.
                return StatusCode(500, "Error creating record");
            }
        }




        /// <summary>
        /// Quality counterpart of GetScanInspectionCountInCTQ: it has the same parameters and reads
        /// TotalCount, but calls dbo.spSelectScannedCTQQualityRecordsCount.
        /// </summary>
        [HttpGet]
        [Route("api/[Controller]/[action]")]
        async public Task<ActionResult<IEnumerable<string>>> GetScanInspectionCountInCTQQuality(string Loadday, string Itemcode, string Process)
        {
            try
            {
                using var connection = new SqlConnection(_connectionString);
                using var command = new SqlCommand("dbo.spSelectScannedCTQQualityRecordsCount", connection);
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Loadday);
                    command.Parameters.AddWithValue("@Itemcode", Itemcode);
                    command.Parameters.AddWithValue("@Process", Process);
                    List<string> values = new List<string>();
                    await connection.OpenAsync();
                    using SqlDataReader dr = await command.ExecuteReaderAsync();
                    {
                        while (await dr.ReadAsync())
                        {
                            var value = Convert.IsDBNull(dr["TotalCount"]) ? null : dr["TotalCount"].ToString();

                            values.Add(value);
                        }
                        return values;
                    }
                }
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error creating record");
            }
        }



        /// <summary>
        /// Reads the Receivedqty column from
        /// dbo.spSelectScannedPhysicalQtyAcceptanceCountFromCTQProduction, one string per row.
        /// </summary>
        [HttpGet]
        [Route("api/[Controller]/[action]")]
        async public Task<ActionResult<IEnumerable<string>>> GetPhysicalQuantityFromCTQProduction(string Loadday, string Itemcode, string Process)
        {
            try
            {
                using var connection = new SqlConnection(_connectionString);
                using var command = new SqlCommand("dbo.spSelectScannedPhysicalQtyAcceptanceCountFromCTQProduction", connection);
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Loadday);
                    command.Parameters.AddWithValue("@Itemcode", Itemcode);
                    command.Parameters.AddWithValue("@Process", Process);
                    List<string> values = new List<string>();
                    await connection.OpenAsync();
                    using SqlDataReader dr = await command.ExecuteReaderAsync();
                    {
                        while (await dr.ReadAsync())
                        {
                            // The value is sent as text produced by ToString, so a numeric column
                            // is formatted under the server's current culture; the caller must
                            // parse it back.
                            var value = Convert.IsDBNull(dr["Receivedqty"]) ? null : dr["Receivedqty"].ToString();
                            values.Add(value);
                        }
                        return values;
                    }
                }
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error creating record");
            }
        }
    }
}
