/*
 * Serves read-only GET endpoints for nesting data. Each action opens its own SQL connection from
 * _connectionString, runs one stored procedure and copies every result row into a list that
 * becomes the response body. Query-string values pass straight through as procedure parameters.
 * Several actions share the @Loadday parameter, and the print list narrows by load day and nesting
 * number, which are the kinds of values the two string-list actions return. DBNull columns become
 * null fields, and any exception, from opening the connection to reading a column, ends in a 500
 * response with a fixed message instead of a partial list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
namespace Industries_WebApi.Controllers
{
    public partial class MiscellaneousController : ControllerBase
    {
        //Nesting
        //Planning Load Day Dropdown
        [HttpGet]
        [Route("Nesting/GetPlanningLoadDay")]
        public async Task<ActionResult<IEnumerable<string>>> getSPPlanningLoadday()
        {
            try
            {
                // The using blocks dispose the reader, command and connection on both the return
                // path and the exception path, so the connection is closed once the action ends.
                using (SqlConnection sqlCon = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectNestingLoadday", sqlCon))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    List<string> Loadday = new List<string>();
                    await sqlCon.OpenAsync();
                    using (SqlDataReader Reader = await command.ExecuteReaderAsync())
                    {
                        while (await Reader.ReadAsync())
                        {
                            // A DBNull load day is kept as a null entry rather than skipped, so
                            // the list holds one element per row, in the order the procedure
                            // returns them.
                            string detail = Convert.IsDBNull(Reader["PlanningLoadDay"]) ? null : Reader["PlanningLoadDay"].ToString();
                            Loadday.Add(detail);
                        }
                    }

                    // The List converts implicitly to ActionResult, giving a 200 with a JSON
                    // array, which is empty when the procedure yields no rows.
                    return Loadday;
                }
            }
            catch (Exception ex)
            {
                // The message says "Error creating record" even though this action only reads
                // data.
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }

        //Nesting Num Dropdown
        [HttpGet]
        [Route("Nesting/GetNestingNum")]
        public async Task<ActionResult<IEnumerable<string>>> getSPNestingNum(string Loadday)
        {
            try
            {
                using (SqlConnection sqlCon = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectNestingNumberList", sqlCon))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    // A missing Loadday query value binds as null, and AddWithValue with null
                    // rather than DBNull leaves the parameter unsent. The call then fails unless
                    // @Loadday has a default in the procedure, and the catch turns that into a
                    // 500.
                    command.Parameters.AddWithValue("@Loadday", Loadday);
                    List<string> Loaddetail = new List<string>();
                    await sqlCon.OpenAsync();
                    using (SqlDataReader Reader = await command.ExecuteReaderAsync())
                    {
                        while (await Reader.ReadAsync())
                        {
                            // The column is read by the exact name Nestingnumber, so the
                            // procedure's result must expose that column or the indexer throws and
                            // the request returns 500.
                            string detail = Convert.IsDBNull(Reader["Nestingnumber"]) ? null : Reader["Nestingnumber"].ToString();
                            Loaddetail.Add(detail);
                        }
                    }

                    return Loaddetail;
                }
            }
            catch (Exception ex)
            {
                // Every failure here, including a parameter problem, yields the same 500 text, so
                // the body does not say which step failed.
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }

        //Nesting Print Details Table
        [HttpGet]
        [Route("Nesting/GetNestingPrintList")]
        public async Task<ActionResult<IEnumerable<NestingPrintDetails>>> getSPNestingPrintList(string LoadDay, string NestingNum)
        {
            try
            {
                using (SqlConnection sqlCon = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectNestingPrintList", sqlCon))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", LoadDay);
                    // Both filters are sent as strings; how they are matched against stored values
                    // is decided inside the procedure.
                    command.Parameters.AddWithValue("@NestingNum", NestingNum);
                    await sqlCon.OpenAsync();
                    List<NestingPrintDetails> NestingPrintlist = new List<NestingPrintDetails>();
                    using (SqlDataReader Reader = await command.ExecuteReaderAsync())
                    {
                        while (await Reader.ReadAsync())
                        {
                            // The (int?) and (decimal?) casts unbox directly, so Qty must come
                            // back as a SQL int and both cutting pattern columns as decimal; any
                            // other column type throws and turns the whole request into a 500.
                            // Names such as Area(Per) and CuttingPatternLegth(mm) must match the
                            // result columns exactly. Productionnumber is filled from the
                            // Nestingnumber column.
                            NestingPrintDetails NestingPrintDetail = new NestingPrintDetails()
                            {
                                Itemcode = Convert.IsDBNull(Reader["Itemcode"]) ? null : Reader["Itemcode"].ToString(),
                                ItemCategory = Convert.IsDBNull(Reader["ItemCategory"]) ? null : Reader["ItemCategory"].ToString(),
                                Qty = Convert.IsDBNull(Reader["Qty"]) ? null : (int?)Reader["Qty"],
                                RMSize = Convert.IsDBNull(Reader["RMSize"]) ? null : Reader["RMSize"].ToString(),
                                AreaPer = Convert.IsDBNull(Reader["Area(Per)"]) ? null : Reader["Area(Per)"].ToString(),
                                MtrialCode = Convert.IsDBNull(Reader["MtrialCode"]) ? null : Reader["MtrialCode"].ToString(),
                                CuttingPatternWidth = Convert.IsDBNull(Reader["CuttingPatternWidth(mm)"]) ? null : (decimal?)Reader["CuttingPatternWidth(mm)"],
                                CuttingPatternLegth = Convert.IsDBNull(Reader["CuttingPatternLegth(mm)"]) ? null : (decimal?)Reader["CuttingPatternLegth(mm)"],
                                Category = Convert.IsDBNull(Reader["Category"]) ? null : Reader["Category"].ToString(),
                                StampImageurl = Convert.IsDBNull(Reader["StampImage"]) ? null : string.Format("http://{0}" + Reader["StampImage"].ToString(), _config.GetConnectionString("TagHostedIP")),
                                PatternImage = Convert.IsDBNull(Reader["PatternImage"]) ? null : string.Format("http://{0}" + Reader["PatternImage"].ToString(), _config.GetConnectionString("TagHostedIP")),
                                NestingImage = Convert.IsDBNull(Reader["NestingImage"]) ? null : string.Format("http://{0}" + Reader["NestingImage"].ToString(), _config.GetConnectionString("TagHostedIP")),
                                Productionnumber = Convert.IsDBNull(Reader["Nestingnumber"]) ? null : Reader["Nestingnumber"].ToString(),
                                DOU = Convert.IsDBNull(Reader["DOU"]) ? null : Reader["DOU"].ToString(),
                                Tagtagcode = Convert.IsDBNull(Reader["Tagtagcode"]) ? null : Reader["Tagtagcode"].ToString(),
                                PlanningLoadDay = Convert.IsDBNull(Reader["PlanningLoadDay"]) ? null : Reader["PlanningLoadDay"].ToString()
                            };
                            NestingPrintlist.Add(NestingPrintDetail);
                        }
                    }
                    return NestingPrintlist;
                }
            }
            catch (Exception ex)
            {
                // A failure partway through the rows discards the entries already read, and the
                // client receives only the 500 response.
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }

        //Nesting To Plan Update
        [HttpGet]
        [Route("Nesting/GetNestingItemCodeListToUpdate")]
        public async Task<ActionResult<IEnumerable<NestingItemCodeList>>> getSPNestingItemCodeListToUpdate(string Paramday, string RMSize, string RMCode)
        {
            try
            {
                using (SqlConnection sqlCon = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectNestingItemCodeListForUpdate", sqlCon))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    // The query value named Paramday is sent as @Loadday, so callers must use
                    // Paramday in the query string even though the procedure receives it as the
                    // load day.
                    command.Parameters.AddWithValue("@Loadday", Paramday);
                    command.Parameters.AddWithValue("@RMSize", RMSize);
                    command.Parameters.AddWithValue("@RMCode", RMCode);
                    List<NestingItemCodeList> nestingdetail = new List<NestingItemCodeList>();
                    await sqlCon.OpenAsync();
                    using (SqlDataReader Reader = await command.ExecuteReaderAsync())
                    {
                        while (await Reader.ReadAsync())
                        {
                            // FinalQty is unboxed as int?, so a non-int column type throws and
                            // yields a 500, while a DBNull FinalQty stays null.
                            NestingItemCodeList NestingListdetail = new NestingItemCodeList()
                            {
                                Itemcode = Convert.IsDBNull(Reader["Itemcode"]) ? null : Reader["Itemcode"].ToString(),
                                FinalQty = Convert.IsDBNull(Reader["FinalQty"]) ? null : (int?)Reader["FinalQty"],
                            };
                            nestingdetail.Add(NestingListdetail);
                        }
                    }

                    // Rows keep the procedure's order and are not merged, so a repeated item code
                    // appears once per row.
                    return nestingdetail;
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }

        //Itemcode Order List
        [HttpGet]
        [Route("Nesting/GetItemcodeOrderDetailsList")]
        public async Task<ActionResult<IEnumerable<NestingItemcodeDetails>>> getSPNestingItemCodeDetailsList(string Loadday)
        {
            try
            {
                using (SqlConnection sqlCon = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectNestingItemcodeList", sqlCon))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    // Only the load day filters this list. Each row gives an item code and its
                    // Qty, with DBNull mapped to null.
                    command.Parameters.AddWithValue("@Loadday", Loadday);
                    List<NestingItemcodeDetails> nestingitemcodedetail = new List<NestingItemcodeDetails>();
                    await sqlCon.OpenAsync();
                    using (SqlDataReader Reader = await command.ExecuteReaderAsync())
                    {
                        while (await Reader.ReadAsync())
                        {
                            NestingItemcodeDetails NestingItemcodeDetail = new NestingItemcodeDetails()
                            {
                                Itemcode = Convert.IsDBNull(Reader["Itemcode"]) ? null : Reader["Itemcode"].ToString(),
                                Qty = Convert.IsDBNull(Reader["Qty"]) ? null : (int?)Reader["Qty"],
                            };
                            nestingitemcodedetail.Add(NestingItemcodeDetail);
                        }
                    }

                    // An empty result gives an empty array rather than a 404, so callers cannot
                    // tell an unknown load day from one with no items.
                    return nestingitemcodedetail;
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Error creating record");
            }
        }
    }
}
