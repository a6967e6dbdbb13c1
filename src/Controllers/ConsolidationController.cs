/*
 * Serves HTTP endpoints that read and change planning data for a load day, entirely through stored
 * procedures. The three parameterless list endpoints run a procedure through the injected EF Core
 * context and map its rows onto Pomaster entities. The other endpoints open their own
 * SqlConnection from the configured connection string and copy each row column by column into
 * model objects. ConsolidateReport first checks through EF whether consolidated rows exist for the
 * day, runs the consolidation procedure only if none do, and then runs ten select procedures one
 * after another. Every endpoint catches any exception and answers with status 500 and the same
 * fixed text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// ApiController requires attribute routing, so each action declares its own full route and the
    /// class has no route prefix. It also makes model-binding failures return 400 before an action
    /// runs.
    /// </summary>
    [ApiController]
    public class ConsolidationController : ControllerBase
    {
        /// <summary>
        /// EF Core context used by the three Pomaster list endpoints and by ConsolidateReport's
        /// existence check and consolidation call. It is scoped to the request by dependency
        /// injection.
        /// </summary>
        private readonly IndustriesDBContext _context;
        /// <summary>
        /// Connection string for the hand-written ADO.NET paths. Every such block creates and
        /// disposes its own SqlConnection from it, so no connection is held between calls or shared
        /// across sections.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Both dependencies come from dependency injection. Nothing is validated here, so a bad
        /// connection string only surfaces when an endpoint first opens a connection.
        /// </summary>
        public ConsolidationController(IndustriesDBContext context, IConfiguration configuration)
        {
            _context = context;
            // Reads the IndustriesDBConnection entry under ConnectionStrings. If the entry is
            // absent the value is null, and the ADO.NET endpoints then fail when opening and fall
            // into their catch blocks.
            _connectionString = configuration.GetConnectionString("IndustriesDBConnection");
        }

        /// <summary>
        /// The [Controller] and [action] tokens expand to the controller and method names, giving
        /// api/Consolidation/UnLoadDayList.
        /// </summary>
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<Pomaster>>> UnLoadDayList()
        {
            try
            {
                // FromSqlRaw maps the procedure's columns onto Pomaster by name, so its result set
                // must supply every mapped column. An EXEC statement cannot be composed, so adding
                // LINQ operators such as Where before ToListAsync would make EF wrap the SQL and
                // fail at run time.
                var _UnLoadDayList = await _context.Pomasters.FromSqlRaw("exec dbo.spSelectUnLoaddayList").ToListAsync();
                // The list converts implicitly to ActionResult. A procedure that returns no rows
                // gives status 200 with an empty array, not 404.
                return _UnLoadDayList;
            }
            catch (Exception ex)
            {

                // The exception is not used, so the caller gets only the status code and this
                // fixed text whatever went wrong.
                return StatusCode(500, "Error creating record");
            }
        }
        /// <summary>
        /// Same pattern as UnLoadDayList, but runs a different procedure; the route is
        /// api/Consolidation/UnApprovedList.
        /// </summary>
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<Pomaster>>> UnApprovedList()
        {
            try
            {
                // As above, the procedure's result columns must line up with Pomaster's mapped
                // properties, or EF throws and the catch returns 500.
                var _UnApprovedList = await _context.Pomasters.FromSqlRaw("exec dbo.spSelectUnApprovedList").ToListAsync();
                return _UnApprovedList;
            }
            catch (Exception ex)
            {

                return StatusCode(500, "Error creating record");
            }
        }
        /// <summary>
        /// Same pattern again, reading the procedure for approved load days.
        /// </summary>
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<Pomaster>>> LoadDayList()
        {
            try
            {
                // Only the procedure name differs from the two endpoints above; the mapping rules
                // are the same.
                var _LoadDayList = await _context.Pomasters.FromSqlRaw("exec dbo.spSelectApprovedLoaddayList").ToListAsync();
                return _LoadDayList;
            }
            catch (Exception ex)
            {

                return StatusCode(500, "Error creating record");
            }
        }

        [Route("api/[Controller]/[action]/{id}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> LoaddayGroupList(string id)
        {
            // Collects one string per result row; it stays empty when the procedure returns no
            // rows.
            List<string> LoaddayLists = new ();
            try
            {
                // Both using statements dispose the command and connection when the block exits,
                // including on return or exception, which hands the connection back to the pool.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectLoaddayGroupList", connection))
                {
                    // StoredProcedure makes the command text a procedure name and sends the
                    // parameters by name rather than building SQL text.
                    command.CommandType = CommandType.StoredProcedure;
                    // AddWithValue infers the SQL type from the .NET value, so a string goes as
                    // NVarChar with its length taken from the value.
                    command.Parameters.AddWithValue("@Loadday", id);

                    // The connection must be open before ExecuteReaderAsync, and it is opened only
                    // after the command and parameter are set up.
                    await connection.OpenAsync();

                    using (SqlDataReader reader = await command.ExecuteReaderAsync())

                    {
                        // ReadAsync returns false once the last row is consumed, so zero rows
                        // simply skip the loop.
                        while (await reader.ReadAsync())
                        {

                            // A DBNull value becomes null rather than an empty string, so the
                            // returned list may contain null entries. If the result has no
                            // PlanningLoadDay column, the indexer throws and the caller gets 500.
                            var Loadday = Convert.IsDBNull(reader["PlanningLoadDay"]) ? null : (reader["PlanningLoadDay"]).ToString();
                            LoaddayLists.Add(Loadday);

                        }
                    }
                    // The reader is already disposed here; the connection is disposed after the
                    // return value is produced.
                    return LoaddayLists;
                }
            }
            catch (Exception ex)
            {
                // Any failure, from opening the connection to reading a column, ends here without
                // a partial list.
                return StatusCode(500, "Error creating record");
            }
        }


        [Route("api/[Controller]/[action]/{Paramday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<KeyValuePair<string, List<object>>>>> ConsolidateReport(string Paramday)
        {
            try
            {
                // Each entry pairs a section label with that section's rows, boxed as object, and
                // entries are added in the order the blocks run. Example: the first entry is
                // always ctq-checklist and the last is dummy-po-adjust.
                List<KeyValuePair<string, List<object>>> tallyLists = new List<KeyValuePair<string, List<object>>>();

                    // EF translates the equality on LoadDay to SQL and loads every matching
                    // ConsolidatedReports row. Only whether any came back is used.
                    var count = await _context.ConsolidatedReports.Where(e => e.LoadDay == Paramday).ToListAsync();
                    // ToListAsync never returns null, so Any decides the branch. Example: the
                    // first call for a day with no stored rows runs the consolidation, and a later
                    // call for the same day finds rows and skips straight to the selects.
                    if (count == null || !count.Any())
                    {
                        // This parameter is sent as VarChar with an explicit direction, unlike the
                        // AddWithValue parameters below, which go as NVarChar. No size is set, so
                        // it is taken from the value.
                        var parameter = new SqlParameter("@Loadday", SqlDbType.VarChar)
                        {
                            Direction = ParameterDirection.Input,
                            Value = Paramday
                        };
                        // The parameter is matched to the @Loadday placeholder by name. The
                        // returned row count is not used. This call is awaited before any select
                        // below starts, so the selects read what the consolidation wrote.
                        var count1 = await _context.Database.ExecuteSqlRawAsync("exec dbo.spConsolidateReport @Loadday", parameter);
                    }

                // Each section opens its own connection and runs to completion before the next one
                // starts. An exception in any section aborts the whole method with 500, so the
                // client never receives only some of the sections.
                using (SqlConnection connection1 = new SqlConnection(_connectionString))
                using (SqlCommand command1 = new SqlCommand("dbo.spSelectCTQCheckList", connection1))
                {
                    // The same @Loadday value is passed to every section procedure, so all ten
                    // sections describe the same day.
                    command1.CommandType = CommandType.StoredProcedure;
                    command1.Parameters.AddWithValue("@Loadday", Paramday);
                    // Rows for the ctq-checklist section; all four fields are strings, with DBNull
                    // mapped to null.
                    List<Models.CtqcheckList> _CTQCheckList = new List<CtqcheckList>();
                    await connection1.OpenAsync();

                    // The reader is disposed before the list is wrapped, and the connection is
                    // released when the outer using ends.
                    using (SqlDataReader reader1 = await command1.ExecuteReaderAsync())
                    {
                        while (await reader1.ReadAsync())
                        {
                            // Columns are looked up by name, so a column missing from the
                            // procedure's result throws and the request fails with 500.
                            CtqcheckList _Selected = new CtqcheckList()
                            {
                                Itemcode = Convert.IsDBNull(reader1["Itemcode"]) ? null : (reader1["Itemcode"]).ToString(),
                                Itemdescription = Convert.IsDBNull(reader1["Itemdescription"]) ? null : (reader1["Itemdescription"]).ToString(),
                                Ctqmaster = Convert.IsDBNull(reader1["Ctqmaster"]) ? null : (reader1["Ctqmaster"]).ToString(),
                                Ctqflag = Convert.IsDBNull(reader1["Ctqflag"]) ? null : (reader1["Ctqflag"]).ToString()
                            };
                            _CTQCheckList.Add(_Selected);
                        }
                    }
                    // Casting to object lets lists of different row types share one entry shape.
                    // The serializer writes each element from its runtime type, so every property
                    // still appears.
                    var tList1 = _CTQCheckList.Cast<object>().ToList();
                    // The label string is the key a client uses to find this section, so renaming
                    // it changes the response contract.
                    var kvpair1 = new KeyValuePair<string, List<object>>("ctq-checklist", tList1);
                    tallyLists.Add(kvpair1);
                }
                // The load-day section follows the same open, read, map and append steps as the
                // section above.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectLoadDayList", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Paramday);
                    // Rows for the load-day section; the delivery date and quantity are the only
                    // fields that are not strings.
                    List<Models.LoadDayList> _LoadDayList = new List<LoadDayList>();
                    await connection.OpenAsync();

                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // A null delivery date becomes 1 January 1900 instead of null, so
                            // clients see that date wherever the database has none. The (int?)
                            // cast unboxes, so PODeliveryQty must come back as a SQL int; a bigint
                            // or decimal column would throw InvalidCastException.
                            LoadDayList _Selected = new LoadDayList()
                            {
                                Customername = Convert.IsDBNull(reader["Customername"]) ? null : (reader["Customername"]).ToString(),
                                PodeliveryDate = Convert.IsDBNull(reader["PODeliveryDate"]) ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(reader["PODeliveryDate"]),
                                Poitemcode = Convert.IsDBNull(reader["POItemcode"]) ? null : (reader["POItemcode"]).ToString(),
                                Itemdescription = Convert.IsDBNull(reader["ITEMDESCRIPTION"]) ? null : (reader["ITEMDESCRIPTION"]).ToString(),
                                PodeliveryQty = Convert.IsDBNull(reader["PODeliveryQty"]) ? null : (int?)(reader["PODeliveryQty"]),
                                Ponumber = Convert.IsDBNull(reader["PONumber"]) ? null : (reader["PONumber"]).ToString(),
                            };
                            _LoadDayList.Add(_Selected);
                        }
                    }
                    // The load-day rows are boxed the same way and added as the second section.
                    var tList2 = _LoadDayList.Cast<object>().ToList();
                    var kvpair2 = new KeyValuePair<string, List<object>>("load-day", tList2);
                    tallyLists.Add(kvpair2);
                }

                // The summary section comes third; its lc1, Qty and FinalQty columns are read as
                // integers and lc2 as text.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectConsolidationSummaryReport", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Paramday);
                    List<Models.SummaryReport> _SummaryReportList = new List<SummaryReport>();
                    await connection.OpenAsync();

                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each (int?) cast is an unboxing cast, so lc1, Qty and FinalQty must
                            // be SQL int columns. A value of another numeric type throws even if
                            // it would fit.
                            SummaryReport _Selected = new SummaryReport()
                            {
                                Itemcode = Convert.IsDBNull(reader["Itemcode"]) ? null : (reader["Itemcode"]).ToString(),
                                description = Convert.IsDBNull(reader["description"]) ? null : (reader["description"]).ToString(),
                                lc1 = Convert.IsDBNull(reader["lc1"]) ? null : (int?)(reader["lc1"]),
                                lc2 = Convert.IsDBNull(reader["lc2"]) ? null : (reader["lc2"]).ToString(),
                                Qty = Convert.IsDBNull(reader["Qty"]) ? null : (int?)(reader["Qty"]),
                                FinalQty = Convert.IsDBNull(reader["FinalQty"]) ? null : (int?)(reader["FinalQty"]),

                            };
                            _SummaryReportList.Add(_Selected);

                        }
                    }
                    // Added as the summary entry regardless of whether any rows were read, so an
                    // empty day still yields the section with an empty list.
                    var tList3 = _SummaryReportList.Cast<object>().ToList();
                    var kvpair3 = new KeyValuePair<string, List<object>>("summary", tList3);
                    tallyLists.Add(kvpair3);

                }

                // The process-list section requires the procedure to return all fifteen Process
                // columns, even for items that use fewer steps.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectProcessList", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Paramday);
                    List<Models.ProcessList> _ProcessList = new List<ProcessList>();
                    await connection.OpenAsync();

                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Process columns keep their text as returned, with null for DBNull,
                            // so a client cannot tell an unused step from a step with no value.
                            ProcessList _Selected = new ProcessList()
                            {
                                Itemcode = Convert.IsDBNull(reader["Itemcode"]) ? null : (reader["Itemcode"]).ToString(),
                                description = Convert.IsDBNull(reader["description"]) ? null : (reader["description"]).ToString(),
                                lc1 = Convert.IsDBNull(reader["lc1"]) ? null : (int?)(reader["lc1"]),
                                lc2 = Convert.IsDBNull(reader["lc2"]) ? null : (reader["lc2"]).ToString(),
                                FinalQty = Convert.IsDBNull(reader["FinalQty"]) ? null : (int?)(reader["FinalQty"]),
                                Process1 = Convert.IsDBNull(reader["Process1"]) ? null : (reader["Process1"]).ToString(),
                                Process2 = Convert.IsDBNull(reader["Process2"]) ? null : (reader["Process2"]).ToString(),
                                Process3 = Convert.IsDBNull(reader["Process3"]) ? null : (reader["Process3"]).ToString(),
                                Process4 = Convert.IsDBNull(reader["Process4"]) ? null : (reader["Process4"]).ToString(),
                                Process5 = Convert.IsDBNull(reader["Process5"]) ? null : (reader["Process5"]).ToString(),
                                Process6 = Convert.IsDBNull(reader["Process6"]) ? null : (reader["Process6"]).ToString(),
                                Process7 = Convert.IsDBNull(reader["Process7"]) ? null : (reader["Process7"]).ToString(),
                                Process8 = Convert.IsDBNull(reader["Process8"]) ? null : (reader["Process8"]).ToString(),
                                Process9 = Convert.IsDBNull(reader["Process9"]) ? null : (reader["Process9"]).ToString(),
                                Process10 = Convert.IsDBNull(reader["Process10"]) ? null : (reader["Process10"]).ToString(),
                                Process11 = Convert.IsDBNull(reader["Process11"]) ? null : (reader["Process11"]).ToString(),
                                Process12 = Convert.IsDBNull(reader["Process12"]) ? null : (reader["Process12"]).ToString(),
                                Process13 = Convert.IsDBNull(reader["Process13"]) ? null : (reader["Process13"]).ToString(),
                                Process14 = Convert.IsDBNull(reader["Process14"]) ? null : (reader["Process14"]).ToString(),
                                Process15 = Convert.IsDBNull(reader["Process15"]) ? null : (reader["Process15"]).ToString()
                              };
                            _ProcessList.Add(_Selected);

                        }
                    }
                    // Boxed and appended as the fourth entry, process-list.
                    var tList4 = _ProcessList.Cast<object>().ToList();
                    var kvpair4 = new KeyValuePair<string, List<object>>("process-list", tList4);
                    tallyLists.Add(kvpair4);

                }

                // The component-list section is the widest mapping here, covering customer, item,
                // raw material, sizes, fifteen processes and finish columns.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectComponentList", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Paramday);
                    List<Models.ComponentList> _ComponentList = new List<ComponentList>();
                    await connection.OpenAsync();

                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Sizes and finish fields are copied as strings without parsing; only
                            // lc1 and FinalQty are unboxed as int, with the same exact-type rule
                            // as above.
                            ComponentList _Selected = new ComponentList()
                            {
                                Customername = Convert.IsDBNull(reader["Customername"]) ? null : (reader["Customername"]).ToString(),
                                Itemcode = Convert.IsDBNull(reader["Itemcode"]) ? null : (reader["Itemcode"]).ToString(),
                                description = Convert.IsDBNull(reader["description"]) ? null : (reader["description"]).ToString(),
                                RMCode = Convert.IsDBNull(reader["RMCode"]) ? null : (reader["RMCode"]).ToString(),
                                RMDescription = Convert.IsDBNull(reader["RMDescription"]) ? null : (reader["RMDescription"]).ToString(),
                                lc1 = Convert.IsDBNull(reader["lc1"]) ? null : (int?)(reader["lc1"]),
                                lc2 = Convert.IsDBNull(reader["lc2"]) ? null : (reader["lc2"]).ToString(),
                                Size1 = Convert.IsDBNull(reader["Size1"]) ? null : (reader["Size1"]).ToString(),
                                Size2 = Convert.IsDBNull(reader["Size2"]) ? null : (reader["Size2"]).ToString(),
                                Size3 = Convert.IsDBNull(reader["Size3"]) ? null : (reader["Size3"]).ToString(),
                                FinalQty = Convert.IsDBNull(reader["FinalQty"]) ? null : (int?)(reader["FinalQty"]),
                                Process1 = Convert.IsDBNull(reader["Process1"]) ? null : (reader["Process1"]).ToString(),
                                Process2 = Convert.IsDBNull(reader["Process2"]) ? null : (reader["Process2"]).ToString(),
                                Process3 = Convert.IsDBNull(reader["Process3"]) ? null : (reader["Process3"]).ToString(),
                                Process4 = Convert.IsDBNull(reader["Process4"]) ? null : (reader["Process4"]).ToString(),
                                Process5 = Convert.IsDBNull(reader["Process5"]) ? null : (reader["Process5"]).ToString(),
                                Process6 = Convert.IsDBNull(reader["Process6"]) ? null : (reader["Process6"]).ToString(),
                                Process7 = Convert.IsDBNull(reader["Process7"]) ? null : (reader["Process7"]).ToString(),
                                Process8 = Convert.IsDBNull(reader["Process8"]) ? null : (reader["Process8"]).ToString(),
                                Process9 = Convert.IsDBNull(reader["Process9"]) ? null : (reader["Process9"]).ToString(),
                                Process10 = Convert.IsDBNull(reader["Process10"]) ? null : (reader["Process10"]).ToString(),
                                Process11 = Convert.IsDBNull(reader["Process11"]) ? null : (reader["Process11"]).ToString(),
                                Process12 = Convert.IsDBNull(reader["Process12"]) ? null : (reader["Process12"]).ToString(),
                                Process13 = Convert.IsDBNull(reader["Process13"]) ? null : (reader["Process13"]).ToString(),
                                Process14 = Convert.IsDBNull(reader["Process14"]) ? null : (reader["Process14"]).ToString(),
                                Process15 = Convert.IsDBNull(reader["Process15"]) ? null : (reader["Process15"]).ToString(),
                                Finishtype = Convert.IsDBNull(reader["Finishtype"]) ? null : (reader["Finishtype"]).ToString(),
                                Surfacepreparation = Convert.IsDBNull(reader["Surfacepreparation"]) ? null : (reader["Surfacepreparation"]).ToString(),
                                Primercolour = Convert.IsDBNull(reader["Primercolour"]) ? null : (reader["Primercolour"]).ToString(),
                                PrimerDft = Convert.IsDBNull(reader["PrimerDft"]) ? null : (reader["PrimerDft"]).ToString(),
                                Imocolour = Convert.IsDBNull(reader["Imocolour"]) ? null : (reader["Imocolour"]).ToString(),
                                Imodft = Convert.IsDBNull(reader["Imodft"]) ? null : (reader["Imodft"]).ToString(),
                                TopCoatColour = Convert.IsDBNull(reader["TopCoatColour"]) ? null : (reader["TopCoatColour"]).ToString(),
                                TopCoatDft = Convert.IsDBNull(reader["TopCoatDft"]) ? null : (reader["TopCoatDft"]).ToString(),
                                Remarks = Convert.IsDBNull(reader["Remarks"]) ? null : (reader["Remarks"]).ToString(),
                            };
                            _ComponentList.Add(_Selected);
                        }
                    }
                    // Appended as the fifth entry, component-list.
                    var tList5 = _ComponentList.Cast<object>().ToList();
                    var kvpair5 = new KeyValuePair<string, List<object>>("component-list", tList5);
                    tallyLists.Add(kvpair5);
                }
                // The raw-materials section mixes int and decimal columns, and each cast must
                // match the SQL type exactly.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectRMConsolidationReport", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Paramday);
                    List<Models.RMConsolidation> _RMConsolidationList = new List<RMConsolidation>();
                    await connection.OpenAsync();

                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // The (decimal?) casts unbox, so Table1OrTable2, AddPercent, Total,
                            // TotalwithQty, InMetres and NumberOfSheetsOrLengthRequired must come
                            // back as decimal, numeric or money. A float column would throw
                            // InvalidCastException. tables, ScrapPercent and Qty must be int.
                            RMConsolidation _Selected = new RMConsolidation()
                            {
                                RMCode = Convert.IsDBNull(reader["RMCode"]) ? null : (reader["RMCode"]).ToString(),
                                RMDescription = Convert.IsDBNull(reader["RMDescription"]) ? null : (reader["RMDescription"]).ToString(),
                                Size1 = Convert.IsDBNull(reader["Size1"]) ? null : (reader["Size1"]).ToString(),
                                Size2 = Convert.IsDBNull(reader["Size2"]) ? null : (reader["Size2"]).ToString(),
                                Size3 = Convert.IsDBNull(reader["Size3"]) ? null : (reader["Size3"]).ToString(),
                                tables = Convert.IsDBNull(reader["tables"]) ? null : (int?)(reader["tables"]),
                                ScrapPercent = Convert.IsDBNull(reader["ScrapPercent"]) ? null : (int?)(reader["ScrapPercent"]),
                                Qty = Convert.IsDBNull(reader["Qty"]) ? null : (int?)(reader["Qty"]),
                                SUOM = Convert.IsDBNull(reader["SUOM"]) ? null : (reader["SUOM"]).ToString(),
                                Table1OrTable2 = Convert.IsDBNull(reader["Table1OrTable2"]) ? null : (decimal?)(reader["Table1OrTable2"]),
                                AddPercent = Convert.IsDBNull(reader["AddPercent"]) ? null : (decimal?)(reader["AddPercent"]),
                                Total = Convert.IsDBNull(reader["Total"]) ? null : (decimal?)(reader["Total"]),
                                TotalwithQty = Convert.IsDBNull(reader["TotalwithQty"]) ? null : (decimal?)(reader["TotalwithQty"]),
                                RMS2 = Convert.IsDBNull(reader["RMS2"]) ? null : (reader["RMS2"]).ToString(),
                                RMS3 = Convert.IsDBNull(reader["RMS3"]) ? null : (reader["RMS3"]).ToString(),
                                InMetres = Convert.IsDBNull(reader["InMetres"]) ? null : (decimal?)(reader["InMetres"]),
                                NumberOfSheetsOrLengthRequired = Convert.IsDBNull(reader["NumberOfSheetsOrLengthRequired"]) ? null : (decimal?)(reader["NumberOfSheetsOrLengthRequired"]),
                            };
                            _RMConsolidationList.Add(_Selected);
                        }
                    }
                    // Appended as the sixth entry, raw-materials.
                    var tList6 = _RMConsolidationList.Cast<object>().ToList();
                    var kvpair6 = new KeyValuePair<string, List<object>>("raw-materials", tList6);
                    tallyLists.Add(kvpair6);
                }

                // The store-table-1 section reads its size columns as lower-case size1 to size3.
                // Column lookup by name in SqlDataReader falls back to a case-insensitive match,
                // so differing case still resolves.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectStoreReportTable1", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Paramday);
                    List<Models.StoreReportTable1> _StoreReportTable1List = new List<StoreReportTable1>();
                    await connection.OpenAsync();

                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // The sheet counts are unboxed as decimal and tables as int; Remarks
                            // stays text, with null for DBNull.
                            StoreReportTable1 _Selected = new StoreReportTable1()
                            {
                                RMCode = Convert.IsDBNull(reader["RMCode"]) ? null : (reader["RMCode"]).ToString(),
                                RMDescription = Convert.IsDBNull(reader["RMDescription"]) ? null : (reader["RMDescription"]).ToString(),
                                size1 = Convert.IsDBNull(reader["size1"]) ? null : (reader["size1"]).ToString(),
                                size2 = Convert.IsDBNull(reader["size2"]) ? null : (reader["size2"]).ToString(),
                                size3 = Convert.IsDBNull(reader["size3"]) ? null : (reader["size3"]).ToString(),
                                tables = Convert.IsDBNull(reader["tables"]) ? null : (int?)(reader["tables"]),
                                NumberOfSheetsRequiredinNumbers = Convert.IsDBNull(reader["NumberOfSheetsRequiredinNumbers"]) ? null : (decimal?)(reader["NumberOfSheetsRequiredinNumbers"]),
                                NumberOfSheetsPerNesting = Convert.IsDBNull(reader["NumberOfSheetsPerNesting"]) ? null : (decimal?)(reader["NumberOfSheetsPerNesting"]),
                                NumberOfSheetsIssued = Convert.IsDBNull(reader["NumberOfSheetsIssued"]) ? null : (decimal?)(reader["NumberOfSheetsIssued"]),
                                Remarks = Convert.IsDBNull(reader["Remarks"]) ? null : (reader["Remarks"]).ToString(),
                            };
                            _StoreReportTable1List.Add(_Selected);
                        }
                    }
                    // Appended as the seventh entry, store-table-1.
                    var tList7 = _StoreReportTable1List.Cast<object>().ToList();
                    var kvpair7 = new KeyValuePair<string, List<object>>("store-table-1", tList7);
                    tallyLists.Add(kvpair7);
                }
                // The store-table-2 section has the same layout as store-table-1 except that the
                // length required in metres replaces the two sheet-count columns.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectStoreReportTable2", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Paramday);
                    List<Models.StoreReportTable2> _StoreReportTable2List = new List<StoreReportTable2>();
                    await connection.OpenAsync();

                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // LengthRequiredinMetre and NumberOfSheetsIssued must be decimal-typed
                            // columns, for the same unboxing reason as the sections above.
                            StoreReportTable2 _Selected = new StoreReportTable2()
                            {
                                RMCode = Convert.IsDBNull(reader["RMCode"]) ? null : (reader["RMCode"]).ToString(),
                                RMDescription = Convert.IsDBNull(reader["RMDescription"]) ? null : (reader["RMDescription"]).ToString(),
                                size1 = Convert.IsDBNull(reader["size1"]) ? null : (reader["size1"]).ToString(),
                                size2 = Convert.IsDBNull(reader["size2"]) ? null : (reader["size2"]).ToString(),
                                size3 = Convert.IsDBNull(reader["size3"]) ? null : (reader["size3"]).ToString(),
                                tables = Convert.IsDBNull(reader["tables"]) ? null : (int?)(reader["tables"]),
                                LengthRequiredinMetre = Convert.IsDBNull(reader["LengthRequiredinMetre"]) ? null : (decimal?)(reader["LengthRequiredinMetre"]),
                                NumberOfSheetsIssued = Convert.IsDBNull(reader["NumberOfSheetsIssued"]) ? null : (decimal?)(reader["NumberOfSheetsIssued"]),
                                Remarks = Convert.IsDBNull(reader["Remarks"]) ? null : (reader["Remarks"]).ToString(),
                            };
                            _StoreReportTable2List.Add(_Selected);
                        }
                    }
                    // Appended as the eighth entry, store-table-2.
                    var tList8 = _StoreReportTable2List.Cast<object>().ToList();
                    var kvpair8 = new KeyValuePair<string, List<object>>("store-table-2", tList8);
                    tallyLists.Add(kvpair8);
                }

                // The bought-out section carries only the item code, description, lc1, lc2 and
                // final quantity.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectBoughtOutReport", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Paramday);
                    List<Models.BoughtOutReport> _BoughtOutReportList = new List<BoughtOutReport>();
                    await connection.OpenAsync();

                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // lc1 and FinalQty must be SQL int; the other three fields are
                            // strings.
                            BoughtOutReport _Selected = new BoughtOutReport()
                            {
                                Itemcode = Convert.IsDBNull(reader["Itemcode"]) ? null : (reader["Itemcode"]).ToString(),
                                description = Convert.IsDBNull(reader["description"]) ? null : (reader["description"]).ToString(),
                                lc1 = Convert.IsDBNull(reader["lc1"]) ? null : (int?)(reader["lc1"]),
                                lc2 = Convert.IsDBNull(reader["lc2"]) ? null : (reader["lc2"]).ToString(),
                                FinalQty = Convert.IsDBNull(reader["FinalQty"]) ? null : (int?)(reader["FinalQty"]),
                            };
                            _BoughtOutReportList.Add(_Selected);
                        }
                    }
                    // Appended as the ninth entry, bought-out-report.
                    var tList9 = _BoughtOutReportList.Cast<object>().ToList();
                    var kvpair9 = new KeyValuePair<string, List<object>>("bought-out-report", tList9);
                    tallyLists.Add(kvpair9);
                }

                // The dummy-po-adjust section is the last one run, and the last one appended to
                // the response.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command = new SqlCommand("dbo.spSelectDummyPOAdjust", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Loadday", Paramday);
                    List<Models.DummyPOAdjust> _DummyPOAdjustList = new List<DummyPOAdjust>();
                    await connection.OpenAsync();

                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // TotalQty, DummyPOQty and BalanceDummyPOQty are taken as returned, so
                            // any balance arithmetic happens in the procedure, not here. All three
                            // must be SQL int.
                            DummyPOAdjust _Selected = new DummyPOAdjust()
                            {
                                Itemcode = Convert.IsDBNull(reader["Itemcode"]) ? null : (reader["Itemcode"]).ToString(),
                                Itemdescription = Convert.IsDBNull(reader["Itemdescription"]) ? null : (reader["Itemdescription"]).ToString(),
                                RMCode = Convert.IsDBNull(reader["RMCode"]) ? null : (reader["RMCode"]).ToString(),
                                RMDescription = Convert.IsDBNull(reader["RMDescription"]) ? null : (reader["RMDescription"]).ToString(),
                                lc1 = Convert.IsDBNull(reader["lc1"]) ? null : (int?)(reader["lc1"]),
                                lc2 = Convert.IsDBNull(reader["lc2"]) ? null : (reader["lc2"]).ToString(),
                                Size1 = Convert.IsDBNull(reader["Size1"]) ? null : (reader["Size1"]).ToString(),
                                Size2 = Convert.IsDBNull(reader["Size2"]) ? null : (reader["Size2"]).ToString(),
                                Size3 = Convert.IsDBNull(reader["Size3"]) ? null : (reader["Size3"]).ToString(),
                                TotalQty = Convert.IsDBNull(reader["TotalQty"]) ? null : (int?)(reader["TotalQty"]),
                                DummyPOQty = Convert.IsDBNull(reader["DummyPOQty"]) ? null : (int?)(reader["DummyPOQty"]),
                                BalanceDummyPOQty = Convert.IsDBNull(reader["BalanceDummyPOQty"]) ? null : (int?)(reader["BalanceDummyPOQty"]),
                                Process1 = Convert.IsDBNull(reader["Process1"]) ? null : (reader["Process1"]).ToString(),
                                Process2 = Convert.IsDBNull(reader["Process2"]) ? null : (reader["Process2"]).ToString(),
                                Process3 = Convert.IsDBNull(reader["Process3"]) ? null : (reader["Process3"]).ToString(),
                                Process4 = Convert.IsDBNull(reader["Process4"]) ? null : (reader["Process4"]).ToString(),
                                Process5 = Convert.IsDBNull(reader["Process5"]) ? null : (reader["Process5"]).ToString(),
                                Process6 = Convert.IsDBNull(reader["Process6"]) ? null : (reader["Process6"]).ToString(),
                                Process7 = Convert.IsDBNull(reader["Process7"]) ? null : (reader["Process7"]).ToString(),
                                Process8 = Convert.IsDBNull(reader["Process8"]) ? null : (reader["Process8"]).ToString(),
                                Process9 = Convert.IsDBNull(reader["Process9"]) ? null : (reader["Process9"]).ToString(),
                                Process10 = Convert.IsDBNull(reader["Process10"]) ? null : (reader["Process10"]).ToString(),
                                Process11 = Convert.IsDBNull(reader["Process11"]) ? null : (reader["Process11"]).ToString(),
                                Process12 = Convert.IsDBNull(reader["Process12"]) ? null : (reader["Process12"]).ToString(),
                                Process13 = Convert.IsDBNull(reader["Process13"]) ? null : (reader["Process13"]).ToString(),
                                Process14 = Convert.IsDBNull(reader["Process14"]) ? null : (reader["Process14"]).ToString(),
                                Process15 = Convert.IsDBNull(reader["Process15"]) ? null : (reader["Process15"]).ToString(),
                                Finishtype = Convert.IsDBNull(reader["Finishtype"]) ? null : (reader["Finishtype"]).ToString(),
                                Surfacepreparation = Convert.IsDBNull(reader["Surfacepreparation"]) ? null : (reader["Surfacepreparation"]).ToString(),
                                Primercolour = Convert.IsDBNull(reader["Primercolour"]) ? null : (reader["Primercolour"]).ToString(),
                                PrimerDft = Convert.IsDBNull(reader["PrimerDft"]) ? null : (reader["PrimerDft"]).ToString(),
                                Imocolour = Convert.IsDBNull(reader["Imocolour"]) ? null : (reader["Imocolour"]).ToString(),
                                Imodft = Convert.IsDBNull(reader["Imodft"]) ? null : (reader["Imodft"]).ToString(),
                                TopCoatColour = Convert.IsDBNull(reader["TopCoatColour"]) ? null : (reader["TopCoatColour"]).ToString(),
                                TopCoatDft = Convert.IsDBNull(reader["TopCoatDft"]) ? null : (reader["TopCoatDft"]).ToString(),
                                Remarks = Convert.IsDBNull(reader["Remarks"]) ? null : (reader["Remarks"]).ToString(),
                            };
                            _DummyPOAdjustList.Add(_Selected);
                        }
                    }
                    // Appended as the tenth and final entry, dummy-po-adjust.
                    var tList10 = _DummyPOAdjustList.Cast<object>().ToList();
                    var kvpair10 = new KeyValuePair<string, List<object>>("dummy-po-adjust", tList10);
                    tallyLists.Add(kvpair10);
                }

                // On success the result always holds the ten sections in the order they were
                // added, each possibly with an empty list.
                return tallyLists;

            }
            catch (Exception ex)
            {

                // Any failure in the existence check, the consolidation or any section ends here,
                // and the caller gets no sections.
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// All five values travel as route segments of a PUT with no body, so each must fit in one
        /// path segment. Which rows change is decided entirely by the procedure from these five
        /// values.
        /// </summary>
        [Route("api/[Controller]/[action]/{Loadday}/{Itemcode}/{RMCodeOld}/{RMCode}/{RMDescription}")]
        [HttpPut]
        public async Task<ActionResult<IEnumerable<string>>> PutConsolidatedRMCodeChange(string Loadday, string Itemcode, string RMCodeOld, string RMCode, string RMDescription)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand command1 = new SqlCommand("dbo.spUpdateConsolidatedRMCodeChange", connection))
                {
                    // StoredProcedure mode means the five parameters below are matched to the
                    // procedure's declared parameters by name.
                    command1.CommandType = CommandType.StoredProcedure;
                    // Each value is sent as NVarChar through AddWithValue, in the same way as the
                    // other ADO.NET calls in this controller.
                    command1.Parameters.AddWithValue("@Loadday", Loadday);
                    command1.Parameters.AddWithValue("@Itemcode", Itemcode);
                    // Both the current code (@RMCodeOld) and the new code (@RMCode) are passed;
                    // the procedure decides how they are matched.
                    command1.Parameters.AddWithValue("@RMCodeOld", RMCodeOld);
                    command1.Parameters.AddWithValue("@RMCode", RMCode);
                    command1.Parameters.AddWithValue("@RMDescription", RMDescription);
                    // Holds the strings the procedure returns; it stays empty if the procedure
                    // returns no rows.
                    List<string> Message = new List<string>();
                    await connection.OpenAsync();

                    // A reader is used rather than ExecuteNonQuery because the procedure reports
                    // its outcome as rows with a result column.
                    using (SqlDataReader reader1 = await command1.ExecuteReaderAsync())
                    {
                        while (await reader1.ReadAsync())
                        {
                            // A DBNull result becomes a null entry in the list. If the result set
                            // has no result column, the indexer throws and the caller gets 500.
                            var MMessage = Convert.IsDBNull(reader1["result"]) ? null : (reader1["result"]).ToString();
                            Message.Add(MMessage);

                        }
                    }
                    // The procedure's messages are returned as they are, with status 200; a
                    // message that reports a failure still arrives as success at the HTTP level.
                    return Message;
                }
            }
            catch (Exception ex)
            {
                // Errors from opening the connection, running the procedure or reading rows all
                // produce the same 500 response.
                return StatusCode(500, "Error creating record");
            }
        }
    }
}
