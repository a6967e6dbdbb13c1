/*
 * Three read-only endpoints of the controller each run one stored procedure and return its rows as
 * JSON. Each call opens its own SqlConnection from the field _connectionString, passes its request
 * strings unchanged as stored procedure parameters, and reads every row into a new list. The only
 * state they share is that connection string, and no endpoint relies on another having been called
 * first. Any exception, from opening the connection to reading a column, is caught and turned into
 * a 500 response with a fixed text body.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using System.Diagnostics;
using System.Data;
using Microsoft.Data.SqlClient;
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using System.Dynamic;
using Newtonsoft.Json;
using System.Net.Mail;

namespace Industries_WebApi.Controllers
{
    public partial class MiscellaneousController : ControllerBase
    {
        #region Trackreport
        /// <summary>
        /// The route template resolves to api/Miscellaneous/GetSPTrackreport. No HTTP verb
        /// attribute is present, so the action is not limited to one verb, and Loadday binds by
        /// name from the request, for example ?Loadday=value.
        /// </summary>
        [Route("api/[Controller]/[action]")]
        public async Task<ActionResult<IEnumerable<Trackreport>>> GetSPTrackreport(string Loadday)
        {
            try
            {
                // Both using blocks dispose the command and connection when the method leaves,
                // including on the early return inside the reader block and when an exception
                // jumps to the catch.
                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectTrackreport", conn))
                {
                    // StoredProcedure makes the command text be treated as a procedure name rather
                    // than as a SQL batch.
                    cmd.CommandType = CommandType.StoredProcedure;
                    // AddWithValue infers the SQL type from the runtime value, so Loadday is sent
                    // as a string type.
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    var data = new List<Trackreport>();
                    // The connection opens only after the command is fully built, and it opens
                    // inside the try, so a connection failure also ends in the 500 response.
                    await conn.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row read becomes one Trackreport, and rows keep the order the
                        // procedure returns them in. An empty result set produces an empty list
                        // and a normal 200 response.
                        while (await reader.ReadAsync())
                        {

                            // Every column is looked up by name, and a SQL NULL becomes a C# null.
                            // Text columns go through ToString. The (int?) casts on lc1 and
                            // FinalQty unbox the value, so the column must come back as a SQL int.
                            // A bigint or decimal value, or a missing column, throws, and the
                            // catch turns that into a 500.
                            Trackreport trackreport = new Trackreport()
                            {
                                Itemcode = Convert.IsDBNull(reader["Itemcode"]) ? null : reader["Itemcode"].ToString(),
                                description = Convert.IsDBNull(reader["description"]) ? null : reader["description"].ToString(),
                                Size1 = Convert.IsDBNull(reader["Size1"]) ? null : reader["Size1"].ToString(),
                                lc1 = Convert.IsDBNull(reader["lc1"]) ? null : (int?)reader["lc1"],
                                lc2 = Convert.IsDBNull(reader["lc2"]) ? null : reader["lc2"].ToString(),
                                FinalQty = Convert.IsDBNull(reader["FinalQty"]) ? null : (int?)reader["FinalQty"],
                                Process1 = Convert.IsDBNull(reader["Process1"]) ? null : reader["Process1"].ToString(),
                                color1 = Convert.IsDBNull(reader["color1"]) ? null : reader["color1"].ToString(),
                                Process2 = Convert.IsDBNull(reader["Process2"]) ? null : reader["Process2"].ToString(),
                                color2 = Convert.IsDBNull(reader["color2"]) ? null : reader["color2"].ToString(),
                                Process3 = Convert.IsDBNull(reader["Process3"]) ? null : reader["Process3"].ToString(),
                                color3 = Convert.IsDBNull(reader["color3"]) ? null : reader["color3"].ToString(),
                                Process4 = Convert.IsDBNull(reader["Process4"]) ? null : reader["Process4"].ToString(),
                                color4 = Convert.IsDBNull(reader["color4"]) ? null : reader["color4"].ToString(),
                                Process5 = Convert.IsDBNull(reader["Process5"]) ? null : reader["Process5"].ToString(),
                                color5 = Convert.IsDBNull(reader["color5"]) ? null : reader["color5"].ToString(),
                                Process6 = Convert.IsDBNull(reader["Process6"]) ? null : reader["Process6"].ToString(),
                                color6 = Convert.IsDBNull(reader["color6"]) ? null : reader["color6"].ToString(),
                                Process7 = Convert.IsDBNull(reader["Process7"]) ? null : reader["Process7"].ToString(),
                                color7 = Convert.IsDBNull(reader["color7"]) ? null : reader["color7"].ToString(),
                                Process8 = Convert.IsDBNull(reader["Process8"]) ? null : reader["Process8"].ToString(),
                                color8 = Convert.IsDBNull(reader["color8"]) ? null : reader["color8"].ToString(),
                                Process9 = Convert.IsDBNull(reader["Process9"]) ? null : reader["Process9"].ToString(),
                                color9 = Convert.IsDBNull(reader["color9"]) ? null : reader["color9"].ToString(),
                                Process10 = Convert.IsDBNull(reader["Process10"]) ? null : reader["Process10"].ToString(),
                                color10 = Convert.IsDBNull(reader["color10"]) ? null : reader["color10"].ToString(),
                                Process11 = Convert.IsDBNull(reader["Process11"]) ? null : reader["Process11"].ToString(),
                                color11 = Convert.IsDBNull(reader["color11"]) ? null : reader["color11"].ToString(),
                                Process12 = Convert.IsDBNull(reader["Process12"]) ? null : reader["Process12"].ToString(),
                                color12 = Convert.IsDBNull(reader["color12"]) ? null : reader["color12"].ToString(),
                                Process13 = Convert.IsDBNull(reader["Process13"]) ? null : reader["Process13"].ToString(),
                                color13 = Convert.IsDBNull(reader["color13"]) ? null : reader["color13"].ToString(),
                                Process14 = Convert.IsDBNull(reader["Process14"]) ? null : reader["Process14"].ToString(),
                                color14 = Convert.IsDBNull(reader["color14"]) ? null : reader["color14"].ToString(),
                                Process15 = Convert.IsDBNull(reader["Process15"]) ? null : reader["Process15"].ToString(),
                                color15 = Convert.IsDBNull(reader["color15"]) ? null : reader["color15"].ToString(),

                            };
                            data.Add(trackreport);
                        }
                        // The List is converted implicitly to ActionResult, so ASP.NET Core
                        // serializes it with status 200.
                        return data;
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is discarded, so the client sees only the status and this fixed
                // text, whatever actually failed.
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Binds Loadday, Itemcode and Process by name from the request and forwards all three
        /// unchanged to the count procedure.
        /// </summary>
        [Route("api/[Controller]/[action]")]
        public async Task<ActionResult<IEnumerable<string>>> GetSPRecordsCount(string Loadday, string Itemcode, string Process)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectScannedApprovedCTQQualityRecordsCount", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Process", Process);
                    // The result is a list of strings rather than a single number, because every
                    // row the procedure returns adds one entry.
                    var data = new List<string>();
                    await conn.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {

                            // TotalCount is kept as its string form, for example an integer 42
                            // becomes "42". A NULL adds a null entry instead of skipping the row.
                            var totalCount = Convert.IsDBNull(reader["TotalCount"]) ? null : reader["TotalCount"].ToString();
                            data.Add(totalCount);
                        }
                        // If the procedure returns no rows, the response is an empty array rather
                        // than a zero.
                        return data;
                    }
                }

            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Binds Itemcode and Process only, with no Loadday, so the result can span several load
        /// days.
        /// </summary>
        [Route("api/[Controller]/[action]")]
        public async Task<ActionResult<IEnumerable<ScannedCTQDetails>>> GetSPDistinctLoadcheckNo(string Itemcode, string Process)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectScannedApprovedCTQQualityDistinctLoadcheckNo", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Process", Process);
                    var data = new List<ScannedCTQDetails>();
                    await conn.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Only Loadday and Loadcheckbatchno are filled, both as strings or
                            // null. Any other ScannedCTQDetails members keep their default values.
                            ScannedCTQDetails scannedCTQDetail = new ScannedCTQDetails()
                            {
                                Loadday = Convert.IsDBNull(reader["Loadday"]) ? null : reader["Loadday"].ToString(),
                                Loadcheckbatchno = Convert.IsDBNull(reader["Loadcheckbatchno"]) ? null : reader["Loadcheckbatchno"].ToString()
                            };
                            // Every row is added as returned. The code does no de-duplication of
                            // its own, so any distinctness comes from the procedure.
                            data.Add(scannedCTQDetail);
                        }
                        return data;
                    }
                }

            }
            catch (Exception ex)
            {
                // As in the other endpoints, the caught exception is dropped and the same fixed
                // 500 text is returned.
                return StatusCode(500, "Error creating record");
            }
        }
        #endregion
    }
}
