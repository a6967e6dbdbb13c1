/*
 * Serves two read-only GET endpoints over MRP data, both using ADO.NET stored-procedure calls
 * built on the configured connection string. LoadDayList passes a month and year to one procedure
 * and returns its LoadDay column as strings. MRPConsolidateReport takes a load-day string and
 * first checks the EF entity set for rows with that LoadDay. Only when none exist does it run a
 * consolidation procedure through the EF context. It then runs eight select procedures in a fixed
 * order, maps each result set onto its model type, and returns them as named sections. Every
 * failure in either action returns status 500 with the same fixed text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Industries_WebApi.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;


namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// With ApiController, a route value that cannot bind to its parameter type, such as a
    /// non-numeric Month, yields an automatic 400 before the action runs.
    /// </summary>
    [ApiController]
    public class MRPConsolidationController : ControllerBase
    {
        /// <summary>
        /// Used only by MRPConsolidateReport, for the existence query and the consolidation
        /// procedure call. All other reads go through separate SqlConnection objects.
        /// </summary>
        private readonly IndustriesDBContext _context;
        /// <summary>
        /// Read once per controller instance. Every ADO.NET command in both actions opens its own
        /// connection with this string.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// GetConnectionString returns null when the name is absent, and the constructor does not
        /// check it. Such a problem only shows when an action opens a connection, where its catch
        /// turns it into a 500.
        /// </summary>
        public MRPConsolidationController(IndustriesDBContext context, IConfiguration configuration)
        { _context = context;

            // The name must match an entry under ConnectionStrings in configuration. It is not the
            // same object that configures the EF context passed in beside it.
            _connectionString = configuration.GetConnectionString("IndustriesDBConnection");
        }


        /// <summary>
        /// [Controller] and [action] become MRPConsolidation and LoadDayList, so requests take the
        /// form api/MRPConsolidation/LoadDayList/{Month}/{Year}.
        /// </summary>
        [Route("api/[Controller]/[action]/{Month}/{Year}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> LoadDayList(int Month, int Year)
        {
            // The using declarations inside this block dispose the reader, command and connection
            // in reverse order when the block exits, on both success and exception.
            try
            
            {
                using SqlConnection conn = new SqlConnection(_connectionString);
                using SqlCommand cmd = new SqlCommand("dbo.spSelectMRPLoaddayList", conn);

                // With StoredProcedure, the command text is the procedure name alone, and
                // parameters are matched by their names rather than by position.
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the CLR type, so both int arguments go out
                // as int parameters.
                cmd.Parameters.AddWithValue("@Month", Month);
                cmd.Parameters.AddWithValue("@Year", Year);
                // Starts empty, so a procedure that returns no rows produces an empty JSON array
                // with status 200, not an error.
                List<string> loadDays = new List<string>();
                // Parameters must be set before execution. Opening here, after setup, keeps the
                // connection open only for the read.
                await conn.OpenAsync();

                using SqlDataReader reader = await cmd.ExecuteReaderAsync();


                // Reads every row of the first result set. Any further result sets the procedure
                // returns are ignored.
                while (await reader.ReadAsync())
                {

                    // A DBNull value becomes a null entry, so the returned list can contain nulls.
                    // Any other column type is turned into text by ToString.
                    string loadDay = Convert.IsDBNull(reader["LoadDay"]) ? null : reader["LoadDay"].ToString();
                    // Rows are kept in the order the procedure returns them. Duplicates are not
                    // removed.
                    loadDays.Add(loadDay);

                }
                // The implicit conversion from List<string> to ActionResult wraps the list as a
                // 200 response.
                return loadDays;
            }
            catch (Exception ex)
            {
                // The response body is the fixed message alone. Any failure, whether opening the
                // connection, running the procedure or converting a column, ends up here as a 500.
                return StatusCode(500, "Error creating record");

            }
        }


        /// <summary>
        /// Paramday is taken from the path as a raw string. The same value is used as the EF filter
        /// and as every procedure parameter below.
        /// </summary>
        [Route("api/[Controller]/[action]/{Paramday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<KeyValuePair<string, List<Object>>>>> MRPConsolidateReport(string Paramday)
        {
            try
            {

                // Only the row count is used afterwards, but the full matching entities are loaded
                // into memory to obtain it.
                var DataFromtable = await _context.MrpconsolidatedReports.Where(e =>e.LoadDay == Paramday)
                                                    .ToListAsync();
                // ToListAsync never returns null, so this branch is taken exactly when no stored
                // rows have this LoadDay. A repeat request for the same day therefore skips the
                // procedure.
                if (DataFromtable == null || DataFromtable.Count == 0)
                {
                    // Passing a SqlParameter object keeps Paramday out of the SQL text, so quotes
                    // in the path value cannot alter the statement.
                    var Loadday = new SqlParameter("@Loadday", SqlDbType.VarChar)
                    {
                        Direction = ParameterDirection.Input,
                        Value = Paramday
                    };
                    // Runs on the EF context's own connection and is awaited before the reads
                    // begin. It is not part of any transaction with them, so a later failure does
                    // not undo it.
                    var DataFromDB = await _context.Database.ExecuteSqlRawAsync("exec dbo.spMRPConsolidateReport @Loadday",  Loadday );

                }

                // Sections are appended in a fixed order: load-day, summary, process-list,
                // component-list, raw-materials, store-table-1, store-table-2, bought-out-report.
                // Each pair serializes as an object holding its key and value, so clients can
                // locate a section by key or by position.
                List<KeyValuePair<string, List<Object>>> FinalResult = new List<KeyValuePair<string, List<Object>>>();

                using SqlConnection conn1 = new SqlConnection(_connectionString);
                using SqlCommand cmd1 = new SqlCommand("dbo.spSelectMRPConsolidatedLoadDayList", conn1);

                // The remaining connections are not closed until the try block exits, so by the
                // last section up to eight connections and readers are open at once.
                cmd1.CommandType = System.Data.CommandType.StoredProcedure;
                // Here AddWithValue infers nvarchar from the string, whereas the consolidation
                // call above declares varchar explicitly.
                cmd1.Parameters.AddWithValue("@Loadday", Paramday);
                List<MRPLoadDayList> list1 = new List<MRPLoadDayList>();
                await conn1.OpenAsync();

                using SqlDataReader reader1 = await cmd1.ExecuteReaderAsync();

                // Column names must match those the procedure returns. A missing column throws
                // IndexOutOfRangeException, which the catch turns into a 500.
                while (await reader1.ReadAsync())
                {
                    // A cast such as (int?) unboxes the column value and succeeds only if the SQL
                    // column is exactly int. A bigint or decimal column throws
                    // InvalidCastException instead of converting.
                    list1.Add(new MRPLoadDayList()
                    {
                        Poitemcode = Convert.IsDBNull(reader1["POItemcode"]) ? null : reader1["POItemcode"].ToString(),

                        Itemdescription = Convert.IsDBNull(reader1["ITEMDESCRIPTION"]) ? null : reader1["ITEMDESCRIPTION"].ToString(),

                        PodeliveryQty = Convert.IsDBNull(reader1["PODeliveryQty"]) ? null : (int?)reader1["PODeliveryQty"]



                    });

                }

                // Cast<object> is needed because List<MRPLoadDayList> is not a List<object>.
                // Serializing values declared as object uses their runtime type, so the model's
                // properties still appear in the JSON.
                var list31 = list1.Cast<object>().ToList();

                KeyValuePair<string, List<Object>> kv = new KeyValuePair<string, List<object>>("load-day", list31);
                FinalResult.Add(kv);

                // The section list holds its own references to the mapped rows, so clearing this
                // local does not affect the result.
                list1 = null;

                using SqlConnection conn2 = new SqlConnection(_connectionString);
                using SqlCommand cmd2 = new SqlCommand("dbo.spSelectMRPConsolidationSummaryReport", conn2);

                // Same procedure, parameter and connection pattern as the section above, repeated
                // for each remaining section.
                cmd2.CommandType = System.Data.CommandType.StoredProcedure;
                cmd2.Parameters.AddWithValue("@Loadday", Paramday);
                List<SummaryReport> list2 = new List<SummaryReport>();
                await conn2.OpenAsync();

                using SqlDataReader reader2 = await cmd2.ExecuteReaderAsync();

                // Here lc1, Qty and FinalQty must be SQL int columns, while lc2 is turned into
                // text whatever its type.
                while (await reader2.ReadAsync())
                {
                    list2.Add(new SummaryReport()
                    {
                        Itemcode = Convert.IsDBNull(reader2["Itemcode"]) ? null : reader2["Itemcode"].ToString(),

                        description = Convert.IsDBNull(reader2["description"]) ? null : reader2["description"].ToString(),

                        lc1 = Convert.IsDBNull(reader2["lc1"]) ? null : (int?)reader2["lc1"],

                        lc2 = Convert.IsDBNull(reader2["lc2"]) ? null : reader2["lc2"].ToString(),

                        Qty = Convert.IsDBNull(reader2["Qty"]) ? null : (int?)reader2["Qty"],


                        FinalQty = Convert.IsDBNull(reader2["FinalQty"]) ? null : (int?)reader2["FinalQty"]




                    });

                }

                // Added second, immediately after load-day, which fixes its index in the response
                // at one.
                var list32 = list2.Cast<object>().ToList();
                KeyValuePair<string, List<Object>> kv2 = new KeyValuePair<string, List<object>>("summary", list32);
                FinalResult.Add(kv2);

                list2 = null;


                using SqlConnection conn3 = new SqlConnection(_connectionString);
                using SqlCommand cmd3 = new SqlCommand("dbo.spSelectMRPProcessList", conn3);

                // Reads the same key columns as the summary, plus fifteen process columns, all
                // taken as text.
                cmd3.CommandType = System.Data.CommandType.StoredProcedure;
                cmd3.Parameters.AddWithValue("@Loadday", Paramday);
                List<ProcessList> list3 = new List<ProcessList>();
                await conn3.OpenAsync();

                using SqlDataReader reader3 = await cmd3.ExecuteReaderAsync();

                // All fifteen Process columns must be present in the result set even when their
                // values are null, since each lookup by name throws if the column is absent.
                while (await reader3.ReadAsync())
                {
                    list3.Add(new ProcessList()
                    {
                        Itemcode = Convert.IsDBNull(reader3["Itemcode"]) ? null : reader3["Itemcode"].ToString(),

                        description = Convert.IsDBNull(reader3["description"]) ? null : reader3["description"].ToString(),

                        lc1 = Convert.IsDBNull(reader3["lc1"]) ? null : (int?)reader3["lc1"],

                        lc2 = Convert.IsDBNull(reader3["lc2"]) ? null : reader3["lc2"].ToString(),


                        FinalQty = Convert.IsDBNull(reader3["FinalQty"]) ? null : (int?)reader3["FinalQty"],



                        Process1 = Convert.IsDBNull(reader3["Process1"]) ? null : reader3["Process1"].ToString(),

                        Process2 = Convert.IsDBNull(reader3["Process2"]) ? null : reader3["Process2"].ToString(),

                        Process3 = Convert.IsDBNull(reader3["Process3"]) ? null : reader3["Process3"].ToString(),

                        Process4 = Convert.IsDBNull(reader3["Process4"]) ? null : reader3["Process4"].ToString(),

                        Process5 = Convert.IsDBNull(reader3["Process5"]) ? null : reader3["Process5"].ToString(),

                        Process6 = Convert.IsDBNull(reader3["Process6"]) ? null : reader3["Process6"].ToString(),

                        Process7 = Convert.IsDBNull(reader3["Process7"]) ? null : reader3["Process7"].ToString(),

                        Process8 = Convert.IsDBNull(reader3["Process8"]) ? null : reader3["Process8"].ToString(),

                        Process9 = Convert.IsDBNull(reader3["Process9"]) ? null : reader3["Process9"].ToString(),


                        Process10 = Convert.IsDBNull(reader3["Process10"]) ? null : reader3["Process10"].ToString(),

                        Process11 = Convert.IsDBNull(reader3["Process11"]) ? null : reader3["Process11"].ToString(),


                        Process12 = Convert.IsDBNull(reader3["Process12"]) ? null : reader3["Process12"].ToString(),

                        Process13 = Convert.IsDBNull(reader3["Process13"]) ? null : reader3["Process13"].ToString(),

                        Process14 = Convert.IsDBNull(reader3["Process14"]) ? null : reader3["Process14"].ToString(),


                        Process15 = Convert.IsDBNull(reader3["Process15"]) ? null : reader3["Process15"].ToString()

                    });

                }

                // Stored under the key process-list.
                var list33 = list3.Cast<object>().ToList();
                KeyValuePair<string, List<Object>> kv3 = new KeyValuePair<string, List<object>>("process-list", list33);
                FinalResult.Add(kv3);

                list3 = null;


                using SqlConnection conn4 = new SqlConnection(_connectionString);
                using SqlCommand cmd4 = new SqlCommand("dbo.spSelectMRPComponentList", conn4);

                // This section has the widest row, combining item, raw-material, size, process and
                // finish columns.
                cmd4.CommandType = System.Data.CommandType.StoredProcedure;
                cmd4.Parameters.AddWithValue("@Loadday", Paramday);
                List<ComponentList> list4 = new List<ComponentList>();
                await conn4.OpenAsync();

                using SqlDataReader reader4 = await cmd4.ExecuteReaderAsync();

                // The indexer looks names up case-sensitively first and then case-insensitively.
                // That is how the lowercase "remarks" column name still finds a column named
                // Remarks.
                while (await reader4.ReadAsync())
                {
                    list4.Add(new ComponentList()
                    {
                        Itemcode = Convert.IsDBNull(reader4["Itemcode"]) ? null : reader4["Itemcode"].ToString(),

                        description = Convert.IsDBNull(reader4["description"]) ? null : reader4["description"].ToString(),

                        RMCode = Convert.IsDBNull(reader4["RMCode"]) ? null : reader4["RMCode"].ToString(),

                        RMDescription = Convert.IsDBNull(reader4["RMDescription"]) ? null : reader4["RMDescription"].ToString(),

                        lc1 = Convert.IsDBNull(reader4["lc1"]) ? null : (int?)reader4["lc1"],

                        lc2 = Convert.IsDBNull(reader4["lc2"]) ? null : reader4["lc2"].ToString(),


                        Size1 = Convert.IsDBNull(reader4["Size1"]) ? null : reader4["Size1"].ToString(),

                        Size2 = Convert.IsDBNull(reader4["Size2"]) ? null : reader4["Size2"].ToString(),

                        Size3 = Convert.IsDBNull(reader4["Size3"]) ? null : reader4["Size3"].ToString(),

                        FinalQty = Convert.IsDBNull(reader4["FinalQty"]) ? null : (int?)reader4["FinalQty"],




                        Process1 = Convert.IsDBNull(reader4["Process1"]) ? null : reader4["Process1"].ToString(),

                        Process2 = Convert.IsDBNull(reader4["Process2"]) ? null : reader4["Process2"].ToString(),

                        Process3 = Convert.IsDBNull(reader4["Process3"]) ? null : reader4["Process3"].ToString(),

                        Process4 = Convert.IsDBNull(reader4["Process4"]) ? null : reader4["Process4"].ToString(),

                        Process5 = Convert.IsDBNull(reader4["Process5"]) ? null : reader4["Process5"].ToString(),

                        Process6 = Convert.IsDBNull(reader4["Process6"]) ? null : reader4["Process6"].ToString(),

                        Process7 = Convert.IsDBNull(reader4["Process7"]) ? null : reader4["Process7"].ToString(),

                        Process8 = Convert.IsDBNull(reader4["Process8"]) ? null : reader4["Process8"].ToString(),

                        Process9 = Convert.IsDBNull(reader4["Process9"]) ? null : reader4["Process9"].ToString(),


                        Process10 = Convert.IsDBNull(reader4["Process10"]) ? null : reader4["Process10"].ToString(),

                        Process11 = Convert.IsDBNull(reader4["Process11"]) ? null : reader4["Process11"].ToString(),


                        Process12 = Convert.IsDBNull(reader4["Process12"]) ? null : reader4["Process12"].ToString(),

                        Process13 = Convert.IsDBNull(reader4["Process13"]) ? null : reader4["Process13"].ToString(),

                        Process14 = Convert.IsDBNull(reader4["Process14"]) ? null : reader4["Process14"].ToString(),


                        Process15 = Convert.IsDBNull(reader4["Process15"]) ? null : reader4["Process15"].ToString(),


                        Finishtype = Convert.IsDBNull(reader4["Finishtype"]) ? null : reader4["Finishtype"].ToString(),

                        Surfacepreparation = Convert.IsDBNull(reader4["Surfacepreparation"]) ? null : reader4["Surfacepreparation"].ToString(),

                        Primercolour = Convert.IsDBNull(reader4["Primercolour"]) ? null : reader4["Primercolour"].ToString(),

                        PrimerDft = Convert.IsDBNull(reader4["PrimerDft"]) ? null : reader4["PrimerDft"].ToString(),

                        Imocolour = Convert.IsDBNull(reader4["Imocolour"]) ? null : reader4["Imocolour"].ToString(),

                        Imodft = Convert.IsDBNull(reader4["Imodft"]) ? null : reader4["Imodft"].ToString(),


                        TopCoatColour = Convert.IsDBNull(reader4["TopCoatColour"]) ? null : reader4["TopCoatColour"].ToString(),

                        TopCoatDft = Convert.IsDBNull(reader4["TopCoatDft"]) ? null : reader4["TopCoatDft"].ToString(),


                        Remarks = Convert.IsDBNull(reader4["remarks"]) ? null : reader4["remarks"].ToString()




                    });

                }

                // Stored under the key component-list.
                var list34 = list4.Cast<object>().ToList();
                KeyValuePair<string, List<Object>> kv4 = new KeyValuePair<string, List<object>>("component-list", list34);
                FinalResult.Add(kv4);

                list4 = null;

                using SqlConnection conn5 = new SqlConnection(_connectionString);
                using SqlCommand cmd5 = new SqlCommand("dbo.spSelectMRPRMConsolidationReport", conn5);

                // The raw-material procedure is the only one here that returns decimal columns
                // alongside int ones.
                cmd5.CommandType = System.Data.CommandType.StoredProcedure;
                cmd5.Parameters.AddWithValue("@Loadday", Paramday);
                List<MRPRMConsolidation> list5 = new List<MRPRMConsolidation>();
                await conn5.OpenAsync();

                using SqlDataReader reader5 = await cmd5.ExecuteReaderAsync();

                // Each (decimal?) cast requires a SQL decimal or numeric column. A float or money
                // column would fail the unboxing and end the whole request in a 500.
                while (await reader5.ReadAsync())
                {
                    list5.Add(new MRPRMConsolidation()
                    {
                        RMCode = Convert.IsDBNull(reader5["RMCode"]) ? null : reader5["RMCode"].ToString(),

                        RMDescription = Convert.IsDBNull(reader5["RMDescription"]) ? null : reader5["RMDescription"].ToString(),

                        Size1 = Convert.IsDBNull(reader5["Size1"]) ? null : reader5["Size1"].ToString(),

                        Size2 = Convert.IsDBNull(reader5["Size2"]) ? null : reader5["Size2"].ToString(),

                        Size3 = Convert.IsDBNull(reader5["Size3"]) ? null : reader5["Size3"].ToString(),

                        tables = Convert.IsDBNull(reader5["tables"]) ? null : (int?)reader5["tables"],

                        ScrapPercent = Convert.IsDBNull(reader5["ScrapPercent"]) ? null : (int?)reader5["ScrapPercent"],


                        Qty = Convert.IsDBNull(reader5["Qty"]) ? null : (int?)reader5["Qty"],


                        SUOM = Convert.IsDBNull(reader5["SUOM"]) ? null : reader5["SUOM"].ToString(),


                        Table1OrTable2 = Convert.IsDBNull(reader5["Table1OrTable2"]) ? null : (decimal?)reader5["Table1OrTable2"],



                        AddPercent = Convert.IsDBNull(reader5["AddPercent"]) ? null : (decimal?)reader5["AddPercent"],




                        Total = Convert.IsDBNull(reader5["Total"]) ? null : (decimal?)reader5["Total"],




                        TotalwithQty = Convert.IsDBNull(reader5["TotalwithQty"]) ? null : (decimal?)reader5["TotalwithQty"],



                        RMS2 = Convert.IsDBNull(reader5["RMS2"]) ? null : reader5["RMS2"].ToString(),

                        RMS3 = Convert.IsDBNull(reader5["RMS3"]) ? null : reader5["RMS3"].ToString(),

                        InMetres = Convert.IsDBNull(reader5["InMetres"]) ? null : (decimal?)reader5["InMetres"],

                        NumberOfSheetsOrLengthRequired = Convert.IsDBNull(reader5["NumberOfSheetsOrLengthRequired"]) ? null : (decimal?)reader5["NumberOfSheetsOrLengthRequired"],

                        Itemcode = Convert.IsDBNull(reader5["Itemcode"]) ? null : reader5["Itemcode"].ToString()


                    });

                }

                // Stored under the key raw-materials.
                var list35 = list5.Cast<object>().ToList();
                KeyValuePair<string, List<Object>> kv5 = new KeyValuePair<string, List<object>>("raw-materials", list35);
                FinalResult.Add(kv5);

                list5 = null;

                using SqlConnection conn6 = new SqlConnection(_connectionString);
                using SqlCommand cmd6 = new SqlCommand("dbo.spSelectMRPStoreReportTable1", conn6);

                // Two store tables are read separately. They share RMCode, size and tables columns
                // but carry different quantity columns.
                cmd6.CommandType = System.Data.CommandType.StoredProcedure;
                cmd6.Parameters.AddWithValue("@Loadday", Paramday);
                List<StoreReportTable1> list6 = new List<StoreReportTable1>();
                await conn6.OpenAsync();

                using SqlDataReader reader6 = await cmd6.ExecuteReaderAsync();

                // The size columns are read by lowercase name into lowercase model properties,
                // unlike the Size1 to Size3 names used in the two sections before.
                while (await reader6.ReadAsync())
                {
                    list6.Add(new StoreReportTable1()
                    {
                        RMCode = Convert.IsDBNull(reader6["RMCode"]) ? null : reader6["RMCode"].ToString(),

                        RMDescription = Convert.IsDBNull(reader6["RMDescription"]) ? null : reader6["RMDescription"].ToString(),

                        size1 = Convert.IsDBNull(reader6["size1"]) ? null : reader6["size1"].ToString(),

                        size2 = Convert.IsDBNull(reader6["size2"]) ? null : reader6["size2"].ToString(),

                        size3 = Convert.IsDBNull(reader6["size3"]) ? null : reader6["size3"].ToString(),

                        tables = Convert.IsDBNull(reader6["tables"]) ? null : (int?)reader6["tables"],

                        NumberOfSheetsRequiredinNumbers = Convert.IsDBNull(reader6["NumberOfSheetsRequiredinNumbers"]) ? null : (decimal?)reader6["NumberOfSheetsRequiredinNumbers"],


                        NumberOfSheetsPerNesting = Convert.IsDBNull(reader6["NumberOfSheetsPerNesting"]) ? null : (decimal?)reader6["NumberOfSheetsPerNesting"],




                        NumberOfSheetsIssued = Convert.IsDBNull(reader6["NumberOfSheetsIssued"]) ? null : (decimal?)reader6["NumberOfSheetsIssued"],



                        Remarks = Convert.IsDBNull(reader6["Remarks"]) ? null : reader6["Remarks"].ToString()



                    });

                }

                // Stored under the key store-table-1.
                var list36 = list6.Cast<object>().ToList();
                KeyValuePair<string, List<Object>> kv6 = new KeyValuePair<string, List<object>>("store-table-1", list36);
                FinalResult.Add(kv6);

                list6 = null;

                using SqlConnection conn7 = new SqlConnection(_connectionString);
                using SqlCommand cmd7 = new SqlCommand("dbo.spSelectMRPStoreReportTable2", conn7);

                // The second store table replaces the sheet counts per nesting with a single
                // length in metres.
                cmd7.CommandType = System.Data.CommandType.StoredProcedure;
                cmd7.Parameters.AddWithValue("@Loadday", Paramday);
                List<StoreReportTable2> list7 = new List<StoreReportTable2>();
                await conn7.OpenAsync();

                using SqlDataReader reader7 = await cmd7.ExecuteReaderAsync();

                // NumberOfSheetsIssued is read as decimal here, the same as in the first store
                // table.
                while (await reader7.ReadAsync())
                {
                    list7.Add(new StoreReportTable2()
                    {
                        RMCode = Convert.IsDBNull(reader7["RMCode"]) ? null : reader7["RMCode"].ToString(),

                        RMDescription = Convert.IsDBNull(reader7["RMDescription"]) ? null : reader7["RMDescription"].ToString(),

                        size1 = Convert.IsDBNull(reader7["size1"]) ? null : reader7["size1"].ToString(),

                        size2 = Convert.IsDBNull(reader7["size2"]) ? null : reader7["size2"].ToString(),

                        size3 = Convert.IsDBNull(reader7["size3"]) ? null : reader7["size3"].ToString(),

                        tables = Convert.IsDBNull(reader7["tables"]) ? null : (int?)reader7["tables"],

                        LengthRequiredinMetre = Convert.IsDBNull(reader7["LengthRequiredinMetre"]) ? null : (decimal?)reader7["LengthRequiredinMetre"],


                        NumberOfSheetsIssued = Convert.IsDBNull(reader7["NumberOfSheetsIssued"]) ? null : (decimal?)reader7["NumberOfSheetsIssued"],



                        Remarks = Convert.IsDBNull(reader7["Remarks"]) ? null : reader7["Remarks"].ToString()



                    });

                }

                // Stored under the key store-table-2.
                var list37 = list7.Cast<object>().ToList();
                KeyValuePair<string, List<Object>> kv7 = new KeyValuePair<string, List<object>>("store-table-2", list37);
                FinalResult.Add(kv7);

                list7 = null;


                using SqlConnection conn8 = new SqlConnection(_connectionString);
                using SqlCommand cmd8 = new SqlCommand("dbo.spSelectMRPBoughtOutReport", conn8);

                // The last procedure reads the same five item columns as the summary, without Qty.
                cmd8.CommandType = System.Data.CommandType.StoredProcedure;
                cmd8.Parameters.AddWithValue("@Loadday", Paramday);
                List<BoughtOutReport> list8 = new List<BoughtOutReport>();
                await conn8.OpenAsync();

                using SqlDataReader reader8 = await cmd8.ExecuteReaderAsync();

                // lc1 and FinalQty must be SQL int columns, or the unboxing throws.
                while (await reader8.ReadAsync())
                {
                    list8.Add(new BoughtOutReport()
                    {
                        Itemcode = Convert.IsDBNull(reader8["Itemcode"]) ? null : reader8["Itemcode"].ToString(),

                        description = Convert.IsDBNull(reader8["description"]) ? null : reader8["description"].ToString(),

                        lc1 = Convert.IsDBNull(reader8["lc1"]) ? null : (int?)reader8["lc1"],

                        lc2 = Convert.IsDBNull(reader8["lc2"]) ? null : reader8["lc2"].ToString(),


                        FinalQty = Convert.IsDBNull(reader8["FinalQty"]) ? null : (int?)reader8["FinalQty"]




                    });

                }
                // Stored under the key bought-out-report, the final section.
                var list38 = list8.Cast<object>().ToList();
                KeyValuePair<string, List<Object>> kv8 = new KeyValuePair<string, List<object>>("bought-out-report", list38);
                FinalResult.Add(kv8);

                list8 = null;
                // Returned only after all eight procedures succeed. An empty section is an empty
                // list, not a missing key.
                return FinalResult;


            }
            catch (Exception ex)
            {
                // Any failure in any section discards every section already read, so the caller
                // gets either the full set of eight sections or the fixed 500 message.
                return StatusCode(500, "Error creating record");

            }
        }



    }
}
