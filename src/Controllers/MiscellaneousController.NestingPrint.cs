/*
 * Serves two POST endpoints that read nesting data through SQL Server stored procedures, opening a
 * new connection from _connectionString on each request. getNestingPrintDetails maps each row of
 * dbo.spSelectNestingPrintDetails into a NestingPrintDetails. It then attaches a QR image encoding
 * that row's load day, item code and nesting number as JSON, and hands the finished list to
 * generateQRData, whose result is the response. getRMCodeList returns the RMCode column of
 * dbo.spSelectNestingRMCodeList, one string per row. Both turn any exception into a 500 with fixed
 * text.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Industries_WebApi.Models;
using System.Collections.Generic;
using System.Drawing;
using QRCoder;
using Newtonsoft.Json;

namespace Industries_WebApi.Controllers
{
    public partial class MiscellaneousController : ControllerBase             //Inheriting ControllerBase  type
    {
        [HttpPost]
        [Route("api/getNestingPrintDetails")]
        public async Task<ActionResult<IEnumerable<NestingPrintDetails>>> getNestingPrintDetails(string LoadDay , string NestingNum)
        {
            try
            {
                using (SqlConnection myConnection = new SqlConnection(_connectionString))
                using (SqlCommand myCommand = new SqlCommand("dbo.spSelectNestingPrintDetails", myConnection))
                {
                    myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    // If LoadDay or NestingNum is null, the parameter's Value is null and
                    // SqlClient does not send it, so the procedure uses its declared default or
                    // fails, and the failure ends in the 500 below.
                    myCommand.Parameters.AddWithValue("@Loadday", LoadDay);
                    myCommand.Parameters.AddWithValue("@NestingNum", NestingNum);


                    // Rows are collected in full before any response is built, so an error on a
                    // later row discards the earlier ones.
                    List<NestingPrintDetails> nestingPrintList = new List<NestingPrintDetails>();
                    await myConnection.OpenAsync();

                    using (SqlDataReader dataReader = await myCommand.ExecuteReaderAsync())
                    {
                        while (await dataReader.ReadAsync())
                        {
                            NestingPrintDetails objPrint = new NestingPrintDetails();
                            // DBNull columns become C# null rather than an empty string, so
                            // clients can tell a missing value from a blank one.
                            objPrint.PlanningLoadDay = Convert.IsDBNull(dataReader["PlanningLoadDay"]) ? null : dataReader["PlanningLoadDay"].ToString();
                            objPrint.Itemcode = Convert.IsDBNull(dataReader["Itemcode"]) ? null : dataReader["Itemcode"].ToString();
                            objPrint.Itemdescription = Convert.IsDBNull(dataReader["Itemdescription"]) ? null : dataReader["Itemdescription"].ToString();
                            // The (int?) cast unboxes, so it works only when the column comes back
                            // as a SQL int; a bigint, decimal or string column throws
                            // InvalidCastException and the request returns 500.
                            objPrint.Qty = Convert.IsDBNull(dataReader["Qty"]) ? null : (int?)dataReader["Qty"];
                            objPrint.BatchOrIndividual = Convert.IsDBNull(dataReader["BatchOrIndividual"]) ? null : dataReader["BatchOrIndividual"].ToString();
                            objPrint.NestingQty = Convert.IsDBNull(dataReader["NestingQty"]) ? null : (int?)dataReader["NestingQty"];
                            objPrint.ProcessQty = Convert.IsDBNull(dataReader["ProcessQty"]) ? null : (int?)dataReader["ProcessQty"];
                            objPrint.Printflag = Convert.IsDBNull(dataReader["Printflag"]) ? null : (int?)dataReader["Printflag"];
                            objPrint.StartPosition = Convert.IsDBNull(dataReader["StartPosition"]) ? null : (int?)dataReader["StartPosition"];
                            objPrint.EndPosition = Convert.IsDBNull(dataReader["EndPosition"]) ? null : (int?)dataReader["EndPosition"];
                            objPrint.Nestingno = Convert.IsDBNull(dataReader["Nestingno"]) ? null : dataReader["Nestingno"].ToString();
                            objPrint.customername = Convert.IsDBNull(dataReader["customername"]) ? null : dataReader["customername"].ToString();
                            objPrint.Process1 = Convert.IsDBNull(dataReader["Process1"]) ? null : dataReader["Process1"].ToString();
                            objPrint.Process2 = Convert.IsDBNull(dataReader["Process2"]) ? null : dataReader["Process2"].ToString();
                            objPrint.Process3 = Convert.IsDBNull(dataReader["Process3"]) ? null : dataReader["Process3"].ToString();
                            objPrint.Process4 = Convert.IsDBNull(dataReader["Process4"]) ? null : dataReader["Process4"].ToString();
                            objPrint.Process5 = Convert.IsDBNull(dataReader["Process5"]) ? null : dataReader["Process5"].ToString();
                            objPrint.Process6 = Convert.IsDBNull(dataReader["Process6"]) ? null : dataReader["Process6"].ToString();
                            objPrint.Process7 = Convert.IsDBNull(dataReader["Process7"]) ? null : dataReader["Process7"].ToString();
                            objPrint.Process8 = Convert.IsDBNull(dataReader["Process8"]) ? null : dataReader["Process8"].ToString();
                            objPrint.Process9 = Convert.IsDBNull(dataReader["Process9"]) ? null : dataReader["Process9"].ToString();
                            objPrint.Process10 = Convert.IsDBNull(dataReader["Process10"]) ? null : dataReader["Process10"].ToString();
                            objPrint.Process11 = Convert.IsDBNull(dataReader["Process11"]) ? null : dataReader["Process11"].ToString();
                            objPrint.Process12 = Convert.IsDBNull(dataReader["Process12"]) ? null : dataReader["Process12"].ToString();
                            objPrint.Process13 = Convert.IsDBNull(dataReader["Process13"]) ? null : dataReader["Process13"].ToString();
                            objPrint.Process14 = Convert.IsDBNull(dataReader["Process14"]) ? null : dataReader["Process14"].ToString();
                            objPrint.Process15 = Convert.IsDBNull(dataReader["Process15"]) ? null : dataReader["Process15"].ToString();
                            objPrint.ShortForm = Convert.IsDBNull(dataReader["ShortForm"]) ? null : dataReader["ShortForm"].ToString();
                            // The QR payload carries just three fields of the row, so two rows
                            // that share load day, item code and nesting number get identical
                            // codes.
                            var qrBody = new QRBody();
                            qrBody.Loadday = objPrint.PlanningLoadDay;
                            qrBody.Itemcode = objPrint.Itemcode;
                            qrBody.NestingNo = objPrint.Nestingno;
                            // For example, a row with load day 2, item A1 and nesting N5 yields a
                            // JSON object holding those three values under the property names of
                            // QRBody.
                            var jsonToQR = JsonConvert.SerializeObject(qrBody);
                            using QRCodeGenerator qrGenerator = new QRCodeGenerator();
                            // ECC level Q lets a scanner recover the data with about a quarter of
                            // the symbol damaged, at the cost of a denser code than levels L or M.
                            using var qrData = qrGenerator.CreateQrCode(jsonToQR,QRCodeGenerator.ECCLevel.Q);
                            using var qrCode = new QRCode(qrData);
                            using Bitmap qrBitmap = qrCode.GetGraphic(20);
                            byte[] barcodeImage = BitmapToBytesCode(qrBitmap);


                            // The data-URI prefix lets a client use the string directly as an
                            // image source without further decoding.
                            objPrint.base64Str = "data:image/png;base64,"+Convert.ToBase64String(barcodeImage);

                            
                            nestingPrintList.Add(objPrint);
                        }
                    }

                    // The response is whatever generateQRData builds from the list, not the list
                    // itself.
                    return generateQRData(nestingPrintList);
                }
            }
            catch (Exception e)
            {
               // Any failure, whether from connecting, reading, casting or QR generation, reaches
               // here as a 500 with fixed text.
               return StatusCode(500, "Error creating record");
            }
        }




        /// <summary>
        /// Despite being POST, both arguments are bound as simple strings rather than from a JSON
        /// body.
        /// </summary>
        [HttpPost]
        [Route("api/getRMCodeList")]
        public async Task<ActionResult<IEnumerable<string>>> getRMCodeList(string Paramday, string RMSize)
        {
            try
            {
                using (SqlConnection myConnection = new SqlConnection(_connectionString))
                using (SqlCommand myCommand = new SqlCommand("dbo.spSelectNestingRMCodeList", myConnection))
                {
                    myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    myCommand.Parameters.AddWithValue("@Loadday", Paramday);
                    myCommand.Parameters.AddWithValue("@RMSize", RMSize);

                    // Rows map to entries one to one, so duplicates and order are exactly as the
                    // procedure returns them.
                    List<string> rmCodeList = new List<string>();
 
                    await myConnection.OpenAsync();

                    using (SqlDataReader dataReader = await myCommand.ExecuteReaderAsync())
                    {
                        while (await dataReader.ReadAsync())
                        {
                            
                            // A NULL RMCode is still added, as a null entry, so the list length
                            // always matches the row count.
                            var RMCode = Convert.IsDBNull(dataReader["RMCode"]) ? null : dataReader["RMCode"].ToString();
                            rmCodeList.Add(RMCode);
                        }
                    }

        
                    // An empty result set gives an empty list with status 200; only exceptions
                    // take the 500 path.
                    return rmCodeList;
                }
            }
            catch (Exception e)
            {
               return StatusCode(500, "Error creating record");
            }
        }
    }
}
