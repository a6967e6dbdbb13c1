/*
 * Exposes three HTTP GET endpoints on the controller. Each one runs a SQL Server stored procedure
 * with the query-string values as parameters and maps every returned row into a response list.
 * SelectNestingRePrintDetails also builds a QR code image for each row from its load day, item
 * code and nesting number, and stores it as a base64 data URI. All three open their own connection
 * per request from the shared _connectionString field. On any exception they return a 500 with
 * fixed text instead of partial results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using QRCoder;

namespace Industries_WebApi.Controllers
{
    public partial class MiscellaneousController : ControllerBase
    { 
        /// <summary>
        /// Returns one string per row from the size1 column of dbo.spSelectNestingRMSizeList,
        /// filtered by the load day given in Paramday.
        /// </summary>
        [HttpGet]
        [Route("api/[Controller]/[action]")]
        public async Task<ActionResult<IEnumerable<string>>> SelectLoadingdayList(string Paramday)
        {
            // The list keeps the reader's row order, and a NULL size1 is added as a null entry
            // rather than skipped, so the response can contain nulls.
            List<string> responseList = new List<string>();
            try
            {
                // The using blocks dispose the command and connection when the block exits,
                // whether it returns normally or throws into the catch below.
                using (var con = new SqlConnection(this._connectionString))
                using (var cmd = new SqlCommand("dbo.spSelectNestingRMSizeList", con))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    // The parameter type is inferred from the .NET string value, so the procedure
                    // receives Paramday as text exactly as it came from the query string.
                    cmd.Parameters.AddWithValue("@Loadday", Paramday);

                    // The connection is opened only after the command and its parameters are fully
                    // set up, which keeps it open for as short a time as possible.
                    await con.OpenAsync();
                    using (var records = await cmd.ExecuteReaderAsync())
                    {
                        while (await records.ReadAsync())
                        {
                            var val = (Convert.IsDBNull(records["size1"])) ? null : records["size1"].ToString();
                            responseList.Add(val);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including connection, procedure or column-name errors, is returned
                // as a 500 with fixed text.
                return StatusCode(500, "Error creating record");
            }
            // With no matching rows this is an empty list, returned as a 200 with an empty array.
            return responseList;
        }

        
        /// <summary>
        /// Reads the rows for one load day, item code and print number from
        /// dbo.spSelectNestingRePrintDetails, attaches a QR image to each row, and passes the list
        /// through generateQRData before returning it.
        /// </summary>
        [HttpGet]
        [Route("api/[Controller]/[action]")]
        public async Task<ActionResult<IEnumerable<NestingPrintDetails>>> SelectNestingRePrintDetails(string LoadDay, string Itemcode, int Printnum)
        {
            List<NestingPrintDetails> responseList = new List<NestingPrintDetails>();
            try
            {
                using (var con = new SqlConnection(this._connectionString))
                using (var cmd = new SqlCommand("dbo.spSelectNestingRePrintDetails", con))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    // All three values are bound by name, so their order here does not matter, but
                    // the names must match the procedure's parameter names.
                    cmd.Parameters.AddWithValue("@Loadday", LoadDay);
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Printnum", Printnum);

                    await con.OpenAsync();
                    using (var records = await cmd.ExecuteReaderAsync())
                    {
                        while (await records.ReadAsync())
                        {

                            // Each row becomes a new NestingPrintDetails. Text columns become null
                            // on NULL and otherwise go through ToString.
                            NestingPrintDetails responseRecord = new NestingPrintDetails();
                            responseRecord.PlanningLoadDay = (Convert.IsDBNull(records["PlanningLoadDay"])) ? null : records["PlanningLoadDay"].ToString();
                            responseRecord.Itemcode = (Convert.IsDBNull(records["Itemcode"])) ? null : records["Itemcode"].ToString();
                            responseRecord.Itemdescription = (Convert.IsDBNull(records["Itemdescription"])) ? null : records["Itemdescription"].ToString();
                            // Unboxing to int? succeeds only if the column is a SQL int. A bigint,
                            // smallint or decimal column would throw InvalidCastException, and the
                            // method would return the 500 below.
                            responseRecord.Qty = (Convert.IsDBNull(records["Qty"])) ? null : (int?)records["Qty"];
                            responseRecord.BatchOrIndividual = (Convert.IsDBNull(records["BatchOrIndividual"])) ? null : records["BatchOrIndividual"].ToString();
                            // NestingQty and ProcessQty are set to 1 for every row and are not
                            // read from the result set.
                            responseRecord.NestingQty = 1;
                            responseRecord.ProcessQty = 1;
                            responseRecord.Printflag = (Convert.IsDBNull(records["Printflag"])) ? null : (int?)records["Printflag"];
                            responseRecord.StartPosition = (Convert.IsDBNull(records["StartPosition"])) ? null : (int?)records["StartPosition"];
                            responseRecord.EndPosition = (Convert.IsDBNull(records["EndPosition"])) ? null : (int?)records["EndPosition"];
                            responseRecord.Nestingno = (Convert.IsDBNull(records["Nestingno"])) ? null : records["Nestingno"].ToString();
                            responseRecord.customername = (Convert.IsDBNull(records["customername"])) ? null : records["customername"].ToString();
                            responseRecord.Process1 = (Convert.IsDBNull(records["Process1"])) ? null : records["Process1"].ToString();
                            responseRecord.Process2 = (Convert.IsDBNull(records["Process2"])) ? null : records["Process2"].ToString();
                            responseRecord.Process3 = (Convert.IsDBNull(records["Process3"])) ? null : records["Process3"].ToString();
                            responseRecord.Process4 = (Convert.IsDBNull(records["Process4"])) ? null : records["Process4"].ToString();
                            responseRecord.Process5 = (Convert.IsDBNull(records["Process5"])) ? null : records["Process5"].ToString();
                            responseRecord.Process6 = (Convert.IsDBNull(records["Process6"])) ? null : records["Process6"].ToString();
                            responseRecord.Process7 = (Convert.IsDBNull(records["Process7"])) ? null : records["Process7"].ToString();
                            responseRecord.Process8 = (Convert.IsDBNull(records["Process8"])) ? null : records["Process8"].ToString();
                            responseRecord.Process9 = (Convert.IsDBNull(records["Process9"])) ? null : records["Process9"].ToString();
                            responseRecord.Process10 = (Convert.IsDBNull(records["Process10"])) ? null : records["Process10"].ToString();
                            responseRecord.Process11 = (Convert.IsDBNull(records["Process11"])) ? null : records["Process11"].ToString();
                            responseRecord.Process12 = (Convert.IsDBNull(records["Process12"])) ? null : records["Process12"].ToString();
                            responseRecord.Process13 = (Convert.IsDBNull(records["Process13"])) ? null : records["Process13"].ToString();
                            responseRecord.Process14 = (Convert.IsDBNull(records["Process14"])) ? null : records["Process14"].ToString();
                            responseRecord.Process15 = (Convert.IsDBNull(records["Process15"])) ? null : records["Process15"].ToString();
                            responseRecord.ShortForm = (Convert.IsDBNull(records["ShortForm"])) ? null : records["ShortForm"].ToString();

                            // The QR payload carries only these three fields, so two rows with the
                            // same load day, item code and nesting number get identical codes.
                            QRBody qRBody = new QRBody();
                            qRBody.Loadday = responseRecord.PlanningLoadDay;
                            qRBody.Itemcode = responseRecord.Itemcode;
                            qRBody.NestingNo = responseRecord.Nestingno;

                            // The payload is the JSON text of qRBody. It is encoded at
                            // error-correction level Q, which tolerates roughly a quarter of the
                            // symbol being damaged, and drawn at 20 pixels per module. For
                            // example, a 25-module symbol is 500 pixels wide before any border.
                            string jsonData = JsonConvert.SerializeObject(qRBody);
                            using QRCodeGenerator qrGenerator = new QRCodeGenerator();
                            using QRCodeData qrCodeData = qrGenerator.CreateQrCode(jsonData, QRCodeGenerator.ECCLevel.Q);
                            using QRCode qrCode = new QRCode(qrCodeData);
                            using Bitmap qrCodeImage = qrCode.GetGraphic(20);
                            // The using declarations dispose the generator, code data, QRCode and
                            // bitmap at the end of each loop iteration, after the bytes have been
                            // captured here.
                            byte[] b = BitmapToBytesCode(qrCodeImage);

                            // The data URI prefix lets a browser use base64Str directly as an
                            // image source; the bytes come from BitmapToBytesCode, so the declared
                            // png type has to match the format that method writes.
                            responseRecord.base64Str = "data:image/png;base64," + Convert.ToBase64String(b);

                            // Each row is added only after its image is built, so a failure while
                            // encoding one row discards the whole response in favour of the 500.
                            responseList.Add(responseRecord);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Database and QR generation failures share this branch and produce the same fixed
                // message.
                return StatusCode(500, "Error creating record");
            }
            // The list is returned through generateQRData rather than directly, so that method's
            // result is what the caller receives.
            return generateQRData(responseList);
        }


        /// <summary>
        /// Returns the rows of dbo.spSelectOtherthanLaserList for one load day, mapped into
        /// OtherthanLaserList records.
        /// </summary>
        [HttpGet]
        [Route("api/[Controller]/[action]")]
        public async Task<ActionResult<IEnumerable<OtherthanLaserList>>> SelectOtherthanLaserList(string Loadday)
        {
            List<OtherthanLaserList> responseList = new List<OtherthanLaserList>();
            try
            {
                using (var con = new SqlConnection(this._connectionString))
                using (var cmd = new SqlCommand("dbo.spSelectOtherthanLaserList", con))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@Loadday", Loadday);

                    await con.OpenAsync();
                    using (var records = await cmd.ExecuteReaderAsync())
                    {
                        while (await records.ReadAsync())
                        {
                            // Only seven columns are read. If the procedure omits any of these
                            // names, the indexer throws and the request ends in a 500.
                            OtherthanLaserList responseRecord = new OtherthanLaserList();
                            responseRecord.PlanningLoadDay = (Convert.IsDBNull(records["PlanningLoadDay"])) ? null : records["PlanningLoadDay"].ToString();
                            responseRecord.Itemcode = (Convert.IsDBNull(records["Itemcode"])) ? null : records["Itemcode"].ToString();
                            responseRecord.ShortForm = (Convert.IsDBNull(records["ShortForm"])) ? null : records["ShortForm"].ToString();
                            responseRecord.Itemdescription = (Convert.IsDBNull(records["Itemdescription"])) ? null : records["Itemdescription"].ToString();
                            // As in the reprint endpoint, Qty must come back as a SQL int for this
                            // unboxing cast to succeed.
                            responseRecord.Qty = (Convert.IsDBNull(records["Qty"])) ? null : (int?)records["Qty"];
                            responseRecord.Location = (Convert.IsDBNull(records["Location"])) ? null : records["Location"].ToString();
                            responseRecord.BrandName = (Convert.IsDBNull(records["BrandName"])) ? null : records["BrandName"].ToString();

                            

                            // One record is added per row, in the order the reader returns them.
                            responseList.Add(responseRecord);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return StatusCode(500, "Error creating record");
            }
            // No matching rows yields an empty list and a 200 response.
            return responseList;
        }
        
    }
}
