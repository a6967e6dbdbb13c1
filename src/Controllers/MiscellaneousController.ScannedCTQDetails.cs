/*
 * Two read-only GET endpoints run stored procedures against the SQL Server database named by the
 * controller's _connectionString field and return their rows as JSON lists.
 * SelectScannedCTQDetails passes an item code and process. It maps each row's five descriptive
 * columns and its ten numbered groups of Dim, Min, Max, Specifiedmin and Specifiedmax columns into
 * one ScannedCTQDetails, reading every value as a string or null. GetItem passes a load day, item
 * code and process, and collects each row's single Itemstring column. Each request opens its own
 * connection, so the connection string is the only state the two share. The first endpoint turns
 * failures inside its try into a 500 response, while the second lets exceptions leave the method.
 */
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Industries_WebApi.Controllers
{
    public partial class MiscellaneousController : ControllerBase
    {
        /// <summary>
        /// SelectScannedCTQDetails
        /// </summary>
        /// <param name="Itemcode"></param>
        /// <param name="Process"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("api/[controller]/SelectScannedCTQDetails")]
        public async Task<ActionResult<IEnumerable<ScannedCTQDetails>>> SelectScannedCTQDetails(string Itemcode, string Process)
        {

            //Define connection    
            using SqlConnection connection = new(_connectionString);
            // The connection is created above the try, so a malformed connection string throws
            // ArgumentException from the SqlConnection constructor before the try starts, and the
            // catch below never sees it.
            try
            {
                //Define command with StoredProcedure and connection    
                using SqlCommand command = new("dbo.spSelectScannedCTQDetails", connection);
                {
                    //Define CommandType  
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    // AddWithValue infers an nvarchar parameter from the string value. A query
                    // value the client leaves out arrives as a C# null rather than DBNull.Value,
                    // and SqlClient does not send a parameter whose value is null, so the
                    // procedure then treats @Itemcode as not supplied.
                    command.Parameters.AddWithValue("@Itemcode", Itemcode);
                    // With CommandType.StoredProcedure the parameters bind by name, so these names
                    // must match the procedure's own parameter names exactly, while the order they
                    // are added in does not matter.
                    command.Parameters.AddWithValue("@Process", Process);

                    // The list exists before any row is read, so a procedure that returns no rows
                    // yields an empty JSON array with status 200 rather than an error or a 404.
                    List<ScannedCTQDetails> scannedctqdetails = new();
                    //Open the connection    
                    await connection.OpenAsync();

                    //Execute Select query    
                    using SqlDataReader sqlreader = await command.ExecuteReaderAsync();
                    //Read the data    
                    while (await sqlreader.ReadAsync())
                    {
                        //Assigned row data to table columns 
                        ScannedCTQDetails scannedctqdetail = new()
                        {
                            Itemdescription = (Convert.IsDBNull(sqlreader["Itemdescription"])) ? null : sqlreader["Itemdescription"].ToString(),
                            Revisionlevel = (Convert.IsDBNull(sqlreader["Revisionlevel"])) ? null : sqlreader["Revisionlevel"].ToString(),
                            Customername = (Convert.IsDBNull(sqlreader["Customername"])) ? null : sqlreader["Customername"].ToString(),
                            Drawingprojection = (Convert.IsDBNull(sqlreader["Drawingprojection"])) ? null : sqlreader["Drawingprojection"].ToString(),
                            Process = (Convert.IsDBNull(sqlreader["Process"])) ? null : sqlreader["Process"].ToString(),
                            Dim1 = (Convert.IsDBNull(sqlreader["Dim1"])) ? null : sqlreader["Dim1"].ToString(),
                            Min1 = (Convert.IsDBNull(sqlreader["Min1"])) ? null : sqlreader["Min1"].ToString(),
                            Max1 = (Convert.IsDBNull(sqlreader["Max1"])) ? null : sqlreader["Max1"].ToString(),
                            Specifiedmin1 = (Convert.IsDBNull(sqlreader["Specifiedmin1"])) ? null : sqlreader["Specifiedmin1"].ToString(),
                            Specifiedmax1 = (Convert.IsDBNull(sqlreader["Specifiedmax1"])) ? null : sqlreader["Specifiedmax1"].ToString(),
                            Dim2 = (Convert.IsDBNull(sqlreader["Dim2"])) ? null : sqlreader["Dim2"].ToString(),
                            Min2 = (Convert.IsDBNull(sqlreader["Min2"])) ? null : sqlreader["Min2"].ToString(),
                            Max2 = (Convert.IsDBNull(sqlreader["Max2"])) ? null : sqlreader["Max2"].ToString(),
                            Specifiedmin2 = (Convert.IsDBNull(sqlreader["Specifiedmin2"])) ? null : sqlreader["Specifiedmin2"].ToString(),
                            Specifiedmax2 = (Convert.IsDBNull(sqlreader["Specifiedmax2"])) ? null : sqlreader["Specifiedmax2"].ToString(),
                            Dim3 = (Convert.IsDBNull(sqlreader["Dim3"])) ? null : sqlreader["Dim3"].ToString(),
                            Min3 = (Convert.IsDBNull(sqlreader["Min3"])) ? null : sqlreader["Min3"].ToString(),
                            Max3 = (Convert.IsDBNull(sqlreader["Max3"])) ? null : sqlreader["Max3"].ToString(),
                            Specifiedmin3 = (Convert.IsDBNull(sqlreader["Specifiedmin3"])) ? null : sqlreader["Specifiedmin3"].ToString(),
                            Specifiedmax3 = (Convert.IsDBNull(sqlreader["Specifiedmax3"])) ? null : sqlreader["Specifiedmax3"].ToString(),
                            Dim4 = (Convert.IsDBNull(sqlreader["Dim4"])) ? null : sqlreader["Dim4"].ToString(),
                            Min4 = (Convert.IsDBNull(sqlreader["Min4"])) ? null : sqlreader["Min4"].ToString(),
                            Max4 = (Convert.IsDBNull(sqlreader["Max4"])) ? null : sqlreader["Max4"].ToString(),
                            Specifiedmin4 = (Convert.IsDBNull(sqlreader["Specifiedmin4"])) ? null : sqlreader["Specifiedmin4"].ToString(),
                            Specifiedmax4 = (Convert.IsDBNull(sqlreader["Specifiedmax4"])) ? null : sqlreader["Specifiedmax4"].ToString(),
                            Dim5 = (Convert.IsDBNull(sqlreader["Dim5"])) ? null : sqlreader["Dim5"].ToString(),
                            Min5 = (Convert.IsDBNull(sqlreader["Min5"])) ? null : sqlreader["Min5"].ToString(),
                            Max5 = (Convert.IsDBNull(sqlreader["Max5"])) ? null : sqlreader["Max5"].ToString(),
                            Specifiedmin5 = (Convert.IsDBNull(sqlreader["Specifiedmin5"])) ? null : sqlreader["Specifiedmin5"].ToString(),
                            Specifiedmax5 = (Convert.IsDBNull(sqlreader["Specifiedmax5"])) ? null : sqlreader["Specifiedmax5"].ToString(),
                            Dim6 = (Convert.IsDBNull(sqlreader["Dim6"])) ? null : sqlreader["Dim6"].ToString(),
                            Min6 = (Convert.IsDBNull(sqlreader["Min6"])) ? null : sqlreader["Min6"].ToString(),
                            Max6 = (Convert.IsDBNull(sqlreader["Max6"])) ? null : sqlreader["Max6"].ToString(),
                            Specifiedmin6 = (Convert.IsDBNull(sqlreader["Specifiedmin6"])) ? null : sqlreader["Specifiedmin6"].ToString(),
                            Specifiedmax6 = (Convert.IsDBNull(sqlreader["Specifiedmax6"])) ? null : sqlreader["Specifiedmax6"].ToString(),
                            Dim7 = (Convert.IsDBNull(sqlreader["Dim7"])) ? null : sqlreader["Dim7"].ToString(),
                            Min7 = (Convert.IsDBNull(sqlreader["Min7"])) ? null : sqlreader["Min7"].ToString(),
                            Max7 = (Convert.IsDBNull(sqlreader["Max7"])) ? null : sqlreader["Max7"].ToString(),
                            Specifiedmin7 = (Convert.IsDBNull(sqlreader["Specifiedmin7"])) ? null : sqlreader["Specifiedmin7"].ToString(),
                            Specifiedmax7 = (Convert.IsDBNull(sqlreader["Specifiedmax7"])) ? null : sqlreader["Specifiedmax7"].ToString(),
                            Dim8 = (Convert.IsDBNull(sqlreader["Dim8"])) ? null : sqlreader["Dim8"].ToString(),
                            Min8 = (Convert.IsDBNull(sqlreader["Min8"])) ? null : sqlreader["Min8"].ToString(),
                            Max8 = (Convert.IsDBNull(sqlreader["Max8"])) ? null : sqlreader["Max8"].ToString(),
                            Specifiedmin8 = (Convert.IsDBNull(sqlreader["Specifiedmin8"])) ? null : sqlreader["Specifiedmin8"].ToString(),
                            Specifiedmax8 = (Convert.IsDBNull(sqlreader["Specifiedmax8"])) ? null : sqlreader["Specifiedmax8"].ToString(),
                            Dim9 = (Convert.IsDBNull(sqlreader["Dim9"])) ? null : sqlreader["Dim9"].ToString(),
                            Min9 = (Convert.IsDBNull(sqlreader["Min9"])) ? null : sqlreader["Min9"].ToString(),
                            Max9 = (Convert.IsDBNull(sqlreader["Max9"])) ? null : sqlreader["Max9"].ToString(),
                            Specifiedmin9 = (Convert.IsDBNull(sqlreader["Specifiedmin9"])) ? null : sqlreader["Specifiedmin9"].ToString(),
                            Specifiedmax9 = (Convert.IsDBNull(sqlreader["Specifiedmax9"])) ? null : sqlreader["Specifiedmax9"].ToString(),
                            Dim10 = (Convert.IsDBNull(sqlreader["Dim10"])) ? null : sqlreader["Dim10"].ToString(),
                            Min10 = (Convert.IsDBNull(sqlreader["Min10"])) ? null : sqlreader["Min10"].ToString(),
                            Max10 = (Convert.IsDBNull(sqlreader["Max10"])) ? null : sqlreader["Max10"].ToString(),
                            Specifiedmin10 = (Convert.IsDBNull(sqlreader["Specifiedmin10"])) ? null : sqlreader["Specifiedmin10"].ToString(),
                            Specifiedmax10 = (Convert.IsDBNull(sqlreader["Specifiedmax10"])) ? null : sqlreader["Specifiedmax10"].ToString(),
                        };

                        // DBNull is tested before ToString because DBNull.Value.ToString() returns
                        // an empty string, which would make a missing value look like an empty
                        // one. Non-text columns come back as ToString output under the server's
                        // current culture, so a decimal of 12.5 becomes "12.5", or "12,5" under a
                        // culture that uses a decimal comma.
                        scannedctqdetails.Add(scannedctqdetail);
                    }
                    // Returning from inside the using scopes is sound because the list is already
                    // complete in memory. Leaving the scope disposes the reader, then the command,
                    // then the connection, in reverse order of declaration.
                    return scannedctqdetails;
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the try, whether from opening the connection, running the
                // procedure or reading a missing column by name, ends here as a 500 whose body is
                // the fixed text alone. The catch ends
                // the method, so the connection's using declaration still disposes it on this
                // path.
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }

        }

        /// <summary>
        /// GetItem
        /// </summary>
        /// <param name="Loadday"></param>
        /// <param name="Itemcode"></param>
        /// <param name="Process"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("api/[controller]/GetItem")]
        public async Task<ActionResult<IEnumerable<String>>> GetItem(string Loadday, string Itemcode, string Process)
        {

            //Define connection    
            using (SqlConnection _con = new(_connectionString))
            //Define command with StoredProcedure and connection    
            using (SqlCommand cmd = new("dbo.spGetItem", _con))
            {
                //Define CommandType  
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Loadday goes to the procedure as the same text the query string supplied.
                // Nothing here parses or checks it, so only the procedure decides which formats it
                // accepts.
                cmd.Parameters.AddWithValue("@Loadday", Loadday);
                cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                // The null rule from SelectScannedCTQDetails applies here too: any of these three
                // values left out of the query string binds as null and is not sent to the
                // procedure.
                cmd.Parameters.AddWithValue("@Process", Process);

                // Because the list is built before reading, no rows gives an empty JSON array with
                // status 200.
                List<String> itemlst = new();
                //Open the connection    
                await _con.OpenAsync();

                //Execute Select query    
                SqlDataReader sqlreader = await cmd.ExecuteReaderAsync();
                //Read the data    
                while (await sqlreader.ReadAsync())
                {
                    //Assigned row data to table columns 
                    string itemstring = (Convert.IsDBNull(sqlreader["Itemstring"])) ? null : sqlreader["Itemstring"].ToString();

                    // A DBNull Itemstring is added as a null element rather than skipped, so the
                    // JSON array can hold nulls. Duplicate strings are also kept, in the order the
                    // procedure returns them.
                    itemlst.Add(itemstring);
                }
                // This method has no catch, so any failure while opening, executing or reading
                // propagates out of the action instead of becoming the fixed 500 message used
                // above. The using blocks still dispose the command and connection on that path.
                return itemlst;
            }
        }

    }
}
