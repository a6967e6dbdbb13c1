/*
 * Exposes a GET endpoint that passes a load-day value from the query string to the stored
 * procedure dbo.spSelectOtherthanLaserList and returns each result row as an OtherthanLaserList
 * object. Rows are read one at a time into a list, with database nulls mapped to null properties,
 * and the finished list becomes the response body. Any exception yields a 500 response instead.
 * The connection string comes from the _connectionString field shared across the partial
 * controller.
 */
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;


namespace Industries_WebApi.Controllers
{
    public partial class MiscellaneousController : ControllerBase
    {
        [HttpGet]
        [Route("api/Stages")]
        public async Task<ActionResult<IEnumerable<OtherthanLaserList>>> Stages(string Loadday)
        {
            try
            {
                // The using blocks dispose the command and connection whenever the method leaves,
                // both on the normal return of the list and when an exception is thrown.
                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand comm = new SqlCommand("dbo.spSelectOtherthanLaserList", conn))
                {
                    comm.CommandType = System.Data.CommandType.StoredProcedure;
                    comm.Parameters.AddWithValue("@Loadday", Loadday);
                    List<OtherthanLaserList> list = new List<OtherthanLaserList>();
                    // The connection is opened only after the command and its parameter are set
                    // up; the reader declared next is closed at the end of this block, before the
                    // connection is disposed.
                    await conn.OpenAsync();
                    using SqlDataReader oReader = await comm.ExecuteReaderAsync();

                    // A procedure that returns no rows leaves the list empty, so the response is
                    // an empty list with status 200.
                    while (await oReader.ReadAsync())
                    {
                        var OtherthanLaserData = new OtherthanLaserList();
                        // Columns are looked up by name, so a column missing from the result set
                        // throws and ends in the 500 response.
                        OtherthanLaserData.LoadDay = Convert.IsDBNull(oReader["LoadDay"]) ? null : oReader["LoadDay"].ToString();
                        OtherthanLaserData.Itemcode = Convert.IsDBNull(oReader["Itemcode"]) ? null : oReader["Itemcode"].ToString();
                        OtherthanLaserData.Itemdescription = Convert.IsDBNull(oReader["Itemdescription"]) ? null : oReader["Itemdescription"].ToString();
                        // The cast unboxes, so Qty must come back as an SQL int; a bigint or
                        // decimal value throws InvalidCastException here.
                        OtherthanLaserData.Qty = Convert.IsDBNull(oReader["Qty"]) ? null : (int?)oReader["Qty"];
                        OtherthanLaserData.BatchOrIndividual = Convert.IsDBNull(oReader["BatchOrIndividual"]) ? null : oReader["BatchOrIndividual"].ToString();
                        OtherthanLaserData.customername = Convert.IsDBNull(oReader["customername"]) ? null : oReader["customername"].ToString();
                        // Process1 through Process15 are copied the same way, as strings or null.
                        OtherthanLaserData.Process1 = Convert.IsDBNull(oReader["Process1"]) ? null : oReader["Process1"].ToString();
                        OtherthanLaserData.Process2 = Convert.IsDBNull(oReader["Process2"]) ? null : oReader["Process2"].ToString();
                        OtherthanLaserData.Process3 = Convert.IsDBNull(oReader["Process3"]) ? null : oReader["Process3"].ToString();
                        OtherthanLaserData.Process4 = Convert.IsDBNull(oReader["Process4"]) ? null : oReader["Process4"].ToString();
                        OtherthanLaserData.Process5 = Convert.IsDBNull(oReader["Process5"]) ? null : oReader["Process5"].ToString();
                        OtherthanLaserData.Process6 = Convert.IsDBNull(oReader["Process6"]) ? null : oReader["Process6"].ToString();
                        OtherthanLaserData.Process7 = Convert.IsDBNull(oReader["Process7"]) ? null : oReader["Process7"].ToString();
                        OtherthanLaserData.Process8 = Convert.IsDBNull(oReader["Process8"]) ? null : oReader["Process8"].ToString();
                        OtherthanLaserData.Process9 = Convert.IsDBNull(oReader["Process9"]) ? null : oReader["Process9"].ToString();
                        OtherthanLaserData.Process10 = Convert.IsDBNull(oReader["Process10"]) ? null : oReader["Process10"].ToString();
                        OtherthanLaserData.Process11 = Convert.IsDBNull(oReader["Process11"]) ? null : oReader["Process11"].ToString();
                        OtherthanLaserData.Process12 = Convert.IsDBNull(oReader["Process12"]) ? null : oReader["Process12"].ToString();
                        OtherthanLaserData.Process13 = Convert.IsDBNull(oReader["Process13"]) ? null : oReader["Process13"].ToString();
                        OtherthanLaserData.Process14 = Convert.IsDBNull(oReader["Process14"]) ? null : oReader["Process14"].ToString();
                        OtherthanLaserData.Process15 = Convert.IsDBNull(oReader["Process15"]) ? null : oReader["Process15"].ToString();
                        list.Add(OtherthanLaserData);
                    }
                    return list;
                }
            }
            catch (Exception ex)
            {
                // Whatever the exception, the client receives only this fixed text with status
                // 500.
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }
    }
}
