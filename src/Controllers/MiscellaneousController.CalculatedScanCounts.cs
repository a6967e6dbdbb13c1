/*
 * Exposes four HTTP actions: three count lookups against SQL Server stored procedures and one
 * builder for nesting print rows. The three lookups share one shape: bind Loadday, Itemcode and
 * Process as stored-procedure parameters, stream the rows, and return one column as a list of
 * strings, or a 500 response on any exception. GenerateNestingPrint copies each posted item into a
 * NestingPrintDetails and hands it, with the shared result list, to generateQRBatch or
 * generateQRIndividual depending on the item's batch flag.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using Industries_WebApi.Models;
using System.Threading.Tasks;




namespace Industries_WebApi.Controllers
{
    public partial class MiscellaneousController : ControllerBase
    {
        /// <summary>
        /// GetCalculateScannedPhysicalQty
        /// </summary>
        /// <param name="Loadday"></param>
        /// <param name="Itemcode"></param>
        /// <param name="Process"></param>
        /// <returns></returns>
        [Route("api/[Controller]/[action]")]

        public async Task<ActionResult<IEnumerable<string>>> GetCalculateScannedPhysicalQty([FromQuery] string Loadday, [FromQuery] string Itemcode, [FromQuery] string Process)
        {
            // Everything from opening the connection to reading the rows sits inside this try, so
            // a connection, procedure or column-name failure ends in the 500 below, not an
            // unhandled exception.
            try
            {

                // The connection and command are disposed when this block exits, whether it
                // returns normally or throws.
                using (SqlConnection con = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectScannedPhysicalQtyAcceptanceCountFromCTQQuality", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Query-string values are passed through unchanged as parameters, with no
                    // trimming or validation in this method.
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Process", Process);
                    // The list gets one entry per row the procedure returns, in reader order, so
                    // several rows give several strings.
                    List<String> GetCalculateScannedPhysicalQty = new List<String>();
                    await con.OpenAsync();
                    using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // A NULL in the column becomes a null list entry, not an empty string. For
                        // example, rows 12 and NULL produce ["12", null].
                        var values = reader["Receivedqty"] == DBNull.Value ? null : reader["Receivedqty"].ToString();
                        GetCalculateScannedPhysicalQty.Add(values);
                    }
                    // An empty result set returns an empty list with status 200, not a 404.
                    return GetCalculateScannedPhysicalQty;
                }
            }
            catch (Exception ex)
            {
                // The message says "creating record" even though this is a read.
                return StatusCode(500, "Error creating record");
            }
        }



        /// <summary>
        /// GetCalculateScannedRecordsCount
        /// </summary>
        /// <param name="Loadday"></param>
        /// <param name="Itemcode"></param>
        /// <param name="Process"></param>
        /// <returns></returns>
        [Route("api/[Controller]/[action]")]

        public async Task<ActionResult<IEnumerable<string>>> GetCalculateScannedRecordsCount([FromQuery] string Loadday, [FromQuery] string Itemcode, [FromQuery] string Process)
        {
            // Same pattern as the action above, but reading the TotalCount column of a different
            // procedure.
            try
            {
                using (SqlConnection con = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectScannedRecordsCount", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Process", Process);
                    List<String> GetCalculateScannedRecordsCount = new List<String>();
                    await con.OpenAsync();
                    using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Reading a column by name throws IndexOutOfRangeException if the
                        // procedure's result lacks TotalCount, and the catch below turns that into
                        // a 500.
                        var values = reader["TotalCount"] == DBNull.Value ? null : reader["TotalCount"].ToString();
                        GetCalculateScannedRecordsCount.Add(values);
                    }
                    return GetCalculateScannedRecordsCount;
                }
            }
            catch (Exception ex)
            {
                // The exception details are not returned to the caller or logged here; the client
                // sees only this fixed text.
                return StatusCode(500, "Error creating record");
            }
        }


        /// <summary>
        /// GetCalculateScannedRequiredCTQPercentageCount
        /// </summary>
        /// <param name="Loadday"></param>
        /// <param name="Itemcode"></param>
        /// <param name="Process"></param>
        /// <returns></returns>
        [Route("api/[Controller]/[action]")]

        public async Task<ActionResult<IEnumerable<string>>> GetCalculateScannedRequiredCTQPercentageCount([FromQuery] string Loadday, [FromQuery] string Itemcode, [FromQuery] string Process)
        {
            // Same pattern again, reading RequiredCount from the CTQ percentage procedure.
            try
            {
                using (SqlConnection con = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectScannedRequiredCTQPercentageCount", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Process", Process);
                    List<String> GetCalculateScannedRequiredCTQPercentageCount = new List<String>();
                    await con.OpenAsync();
                    using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Each value is rendered with ToString on the raw column value, so its
                        // text form depends on the SQL type the procedure returns.
                        var values = reader["RequiredCount"] == DBNull.Value ? null : reader["RequiredCount"].ToString();
                        GetCalculateScannedRequiredCTQPercentageCount.Add(values);
                    }
                    return GetCalculateScannedRequiredCTQPercentageCount;
                }
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// The list is bound from the request body, since the parameter has no FromQuery attribute;
        /// there is no try/catch, so any exception reaches the framework's error handling.
        /// </summary>
        [Route("api/[Controller]/[action]")]
        public async Task<ActionResult<IEnumerable<NestingPrintDetails>>> GenerateNestingPrint(List<OtherthanLaserList> otherthanLaserList)
        {
            // A single shared list that both QR helpers receive for every item.
            List<NestingPrintDetails> NestingPrintDetails = new List<NestingPrintDetails>();
            foreach (var item in otherthanLaserList)
            {
                // NestingQty starts equal to Qty, and the fifteen process slots are copied one for
                // one from the input item.
                NestingPrintDetails nestingPrintDetail = new NestingPrintDetails()
                {
                    PlanningLoadDay = item.LoadDay,
                    Itemcode = item.Itemcode,
                    Itemdescription = item.Itemdescription,
                    Qty = item.Qty,
                    NestingQty = item.Qty,
                    BatchOrIndividual = item.BatchOrIndividual,
                    customername = item.customername,
                    Process1 = item.Process1,
                    Process2 = item.Process2,
                    Process3 = item.Process3,
                    Process4 = item.Process4,
                    Process5 = item.Process5,
                    Process6 = item.Process6,
                    Process7 = item.Process7,
                    Process8 = item.Process8,
                    Process9 = item.Process9,
                    Process10 = item.Process10,
                    Process11 = item.Process11,
                    Process12 = item.Process12,
                    Process13 = item.Process13,
                    Process14 = item.Process14,
                    Process15 = item.Process15,
                    
                };
                // The comparison is ordinal and case-sensitive: only "B" takes the batch path,
                // while "b" or any other value goes individual. A null BatchOrIndividual throws
                // NullReferenceException here.
                if (nestingPrintDetail.BatchOrIndividual.Equals("B"))
                    generateQRBatch(nestingPrintDetail, NestingPrintDetails);
                else
                    generateQRIndividual(nestingPrintDetail, NestingPrintDetails, false);
            }
            // The rows come out in the order the helpers handle them, so input order is kept at
            // the item level.
            return NestingPrintDetails;
        }
    }
}
