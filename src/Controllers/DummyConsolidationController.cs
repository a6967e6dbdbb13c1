/*
 * Serves HTTP GET endpoints that read dummy load-day data from SQL Server stored procedures and
 * return it as JSON. Three list actions go through the EF Core context and map procedure output
 * onto DummyMaster rows. The group-list and report actions open their own SqlConnection with the
 * configured connection string and read columns by name. DummyConsolidateReport runs the
 * consolidation procedure only when ConsolidatedComponentLists has no row for the requested load
 * day, then runs five select procedures in turn and packs their rows into labelled sections. Every
 * action turns any exception into a 500 response with the same fixed text.
 */
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using System.Data;


// For more information on enabling Web API for empty projects, visit https://go.microsoft.com/fwlink/?LinkID=397860


namespace Industries_WebApi.Controllers
{

    /// <summary>
    /// With ApiController, attribute routing is required, so each action carries its own Route
    /// attribute; the controller has no class-level route.
    /// </summary>
    [ApiController]



    public class DummyConsolidationController : ControllerBase
    {
        /// <summary>
        /// EF Core context used by the three DummyMaster list actions, by the existence check and
        /// by the consolidation call in DummyConsolidateReport.
        /// </summary>
        private readonly IndustriesDBContext _context;
        /// <summary>
        /// Connection string for the raw ADO.NET connections that DummyLoaddayGroupList and
        /// DummyConsolidateReport open themselves.
        /// </summary>
        private readonly string _connectionString;
        public DummyConsolidationController(IndustriesDBContext context, IConfiguration configuration)
        {
            _context = context;
            // GetConnectionString reads the ConnectionStrings section; if the key is absent this
            // is null, and the raw-connection actions then fail when opening and end in the 500
            // response.
            _connectionString = configuration.GetConnectionString("IndustriesDBConnection");
        }
        //action for Returning List of Dummy-Load-day without completed status
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<DummyMaster>>> DummyUnLoadDayList()
        {
            // A failure from the procedure call or from row mapping ends up in the catch below.
            try
            {
                // The result columns of the procedure must match the properties EF maps on
                // DummyMaster. A stored procedure call can't be composed into larger SQL, so it is
                // materialised straight away with no LINQ operators before ToListAsync.
                var objdummy = await _context.DummyMasters.FromSqlRaw("exec dbo.spSelectDummyUnLoaddayList").ToListAsync();
                // The list converts implicitly to ActionResult and is sent as 200; a procedure
                // with no rows gives an empty JSON array.
                return objdummy;
            }
            catch (Exception ex)
            {
                // Any failure, including a failure while reading data, comes back as 500 with a
                // fixed "Error creating record" message. No record is created by this action.
                return StatusCode(500, "Error creating record");
            }
        }
        //action for Returning List of Dummy-Load-day In List without APPROVED status
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<DummyMaster>>> DummyUnApprovedList()
        {
            try
            {
                // Filtering by approval status happens inside the procedure; this action only maps
                // and returns what it yields.
                var objdummy = await _context.DummyMasters.FromSqlRaw("exec dbo.spSelectDummyUnApprovedList").ToListAsync();
                return objdummy;
            }
             catch (Exception ex)
            {
                // Same fixed message as the other actions, so a caller can't tell from the body
                // which step failed.
                return StatusCode(500, "Error creating record");
            }
        }

        //action for Returning List of Dummy-Load-day In List with APPROVED status
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<DummyMaster>>> DummyLoadDayList()
        {
            try
            {
                // Same pattern as the two actions above, with a different procedure deciding which
                // rows are returned.
                var objdummy = await _context.DummyMasters.FromSqlRaw("exec dbo.spSelectDummyApprovedLoaddayList").ToListAsync();
                return objdummy;
            }
             catch (Exception ex)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        //action for Returning List of Dummy-Load-day list based on approved-load-day
        [Route("api/[Controller]/[action]/{id}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<String>>> DummyLoaddayGroupList(string id)
        {
            // Returns one string per row of a single column, so it reads with a data reader rather
            // than mapping an entity.
            try
            {
                // The nested using blocks dispose reader, command and connection in reverse order,
                // including on the return inside the block and on exceptions.
                using (SqlConnection connec = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectDummyLoaddayGroupList", connec))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The id comes from a required route segment; AddWithValue infers the SQL type
                    // from the .NET string.
                    cmd.Parameters.AddWithValue("@Loadday", id);
                    List<string> load = new List<string>();
                    // The connection must be open before ExecuteReaderAsync; the command is fully
                    // set up first.
                    await connec.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // A NULL PlanningLoadDay becomes a null list entry rather than being
                            // skipped; duplicates and procedure order are kept as returned.
                            string plnloaday = reader["PlanningLoadDay"] == DBNull.Value ? null : reader["PlanningLoadDay"].ToString();
                            load.Add(plnloaday);
                        }
                    }
                    // The list is built before leaving the using blocks, so the connection is
                    // closed only after all rows are read.
                    return load;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a failure to open the connection, returns the same 500
                // message.
                return StatusCode(500, "Error creating record");
            }

        }


        //action for Returning List of DUMMY CONSOLIDATION REPORT
        [Route("api/[Controller]/[action]/{Paramday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<KeyValuePair<string, List<object>>>>> DummyConsolidateReport(string Paramday)
        {
            // Steps run in a fixed order: existence check, optional consolidation, then five reads
            // that depend on the data the consolidation stored.
            try
            {
                // Check if record already exists
                var existingRecord = await _context.ConsolidatedComponentLists
                    .Where(e => e.LoadDay == Paramday)
                    .ToListAsync();

                // A list of pairs rather than a dictionary, so the five sections keep their
                // insertion order: load-day, component-list, raw-materials, store-table-1,
                // store-table-2.
                List<KeyValuePair<string, List<Object>>> liststore = new List<KeyValuePair<string, List<Object>>>();

                // Execute stored procedure only if record doesn't exist
                if (existingRecord == null || existingRecord.Count == 0)
                {
                    // Execute stored procedure for insertion/update
                    SqlParameter Loadday = new SqlParameter("@Loadday", SqlDbType.VarChar)
                    {
                        Direction = ParameterDirection.Input,
                        Value = Paramday
                    };

                    // Runs only on the first request for a load day. For example, the first call
                    // for day X finds no ConsolidatedComponentLists rows and runs this; later
                    // calls for X skip it and read what was already stored. It is awaited so the
                    // reads below see its results.
                    await _context.Database.ExecuteSqlRawAsync("exec dbo.spDummyConsolidateReport @Loadday", Loadday);
                }

                // Each section opens a fresh connection and runs after the previous one has
                // finished; nothing is read in parallel.
                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectDummyLoadDayList", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // Here the parameter is inferred from the string, while the consolidation call
                    // above declares it as VarChar.
                    cmd.Parameters.AddWithValue("@Loadday", Paramday);
                    // Rows from this procedure become the load-day section.
                    List<DummyLoadDayList> dummy = new List<DummyLoadDayList>();
                    await conn.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // The (int?) cast unboxes the boxed value, so DeliveryQty must come
                            // back as a SQL int; a bigint or decimal column would throw
                            // InvalidCastException and give the 500 response.
                            dummy.Add(new DummyLoadDayList
                            {
                                ItemcodeforLoading = reader["ItemcodeforLoading"] == DBNull.Value ? null : reader["ItemcodeforLoading"].ToString(),
                                ITEMDESCRIPTION = reader["ITEMDESCRIPTION"] == DBNull.Value ? null : reader["ITEMDESCRIPTION"].ToString(),
                                DeliveryQty = reader["DeliveryQty"] == DBNull.Value ? null : (int?)reader["DeliveryQty"],

                            });
                        }
                    }
                    // A List of DummyLoadDayList is not a List of object, so the rows are copied
                    // into an object list. Then every section has the same value type, and
                    // serialisation still writes each element by its runtime type.
                    var loadday = dummy.Cast<object>().ToList();
                    // The key text is the section label the client sees in the response.
                    var loaddayDictionary = new KeyValuePair<string, List<object>>("load-day", loadday);
                    liststore.Add(loaddayDictionary);
                }

                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectComponentList", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Loadday", Paramday);
                    // Component rows for the load day, one ComponentList per row.
                    List<ComponentList> load = new List<ComponentList>();
                    await conn.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // lc1 and FinalQty are unboxed as int, so their columns must be SQL
                            // int; lc2, the sizes, the fifteen process columns and the finish
                            // fields are read as text.
                            load.Add(new ComponentList
                            {
                                Itemcode = reader["Itemcode"] == DBNull.Value ? null : reader["Itemcode"].ToString(),
                                description = reader["description"] == DBNull.Value ? null : reader["description"].ToString(),
                                RMCode = reader["RMCode"] == DBNull.Value ? null : reader["RMCode"].ToString(),
                                RMDescription = reader["RMDescription"] == DBNull.Value ? null : reader["RMDescription"].ToString(),
                                lc1 = reader["lc1"] == DBNull.Value ? null : (int?)reader["lc1"],
                                lc2 = reader["lc2"] == DBNull.Value ? null : reader["lc2"].ToString(),
                                Size1 = reader["Size1"] == DBNull.Value ? null : reader["Size1"].ToString(),
                                Size2 = reader["Size2"] == DBNull.Value ? null : reader["Size2"].ToString(),
                                Size3 = reader["Size3"] == DBNull.Value ? null : reader["Size3"].ToString(),
                                FinalQty = reader["FinalQty"] == DBNull.Value ? null : (int?)reader["FinalQty"],
                                Process1 = reader["Process1"] == DBNull.Value ? null : reader["Process1"].ToString(),
                                Process2 = reader["Process2"] == DBNull.Value ? null : reader["Process2"].ToString(),
                                Process3 = reader["Process3"] == DBNull.Value ? null : reader["Process3"].ToString(),
                                Process4 = reader["Process4"] == DBNull.Value ? null : reader["Process4"].ToString(),
                                Process5 = reader["Process5"] == DBNull.Value ? null : reader["Process5"].ToString(),
                                Process6 = reader["Process6"] == DBNull.Value ? null : reader["Process6"].ToString(),
                                Process7 = reader["Process7"] == DBNull.Value ? null : reader["Process7"].ToString(),
                                Process8 = reader["Process8"] == DBNull.Value ? null : reader["Process8"].ToString(),
                                Process9 = reader["Process9"] == DBNull.Value ? null : reader["Process9"].ToString(),
                                Process10 = reader["Process10"] == DBNull.Value ? null : reader["Process10"].ToString(),
                                Process11 = reader["Process11"] == DBNull.Value ? null : reader["Process11"].ToString(),
                                Process12 = reader["Process12"] == DBNull.Value ? null : reader["Process12"].ToString(),
                                Process13 = reader["Process13"] == DBNull.Value ? null : reader["Process13"].ToString(),
                                Process14 = reader["Process14"] == DBNull.Value ? null : reader["Process14"].ToString(),
                                Process15 = reader["Process15"] == DBNull.Value ? null : reader["Process15"].ToString(),
                                Finishtype = reader["Finishtype"] == DBNull.Value ? null : reader["Finishtype"].ToString(),
                                Surfacepreparation = reader["Surfacepreparation"] == DBNull.Value ? null : reader["Surfacepreparation"].ToString(),
                                Primercolour = reader["Primercolour"] == DBNull.Value ? null : reader["Primercolour"].ToString(),
                                PrimerDft = reader["PrimerDft"] == DBNull.Value ? null : reader["PrimerDft"].ToString(),
                                Imocolour = reader["Imocolour"] == DBNull.Value ? null : reader["Imocolour"].ToString(),
                                Imodft = reader["Imodft"] == DBNull.Value ? null : reader["Imodft"].ToString(),
                                TopCoatColour = reader["TopCoatColour"] == DBNull.Value ? null : reader["TopCoatColour"].ToString(),
                                TopCoatDft = reader["TopCoatDft"] == DBNull.Value ? null : reader["TopCoatDft"].ToString(),
                                Remarks = reader["Remarks"] == DBNull.Value ? null : reader["Remarks"].ToString()
                            });
                        }
                    }

                    // Add to liststore
                    var loadday = load.Cast<object>().ToList();
                    // Second section, appended after load-day.
                    var loaddayDictionary = new KeyValuePair<string, List<Object>>("component-list", loadday);
                    liststore.Add(loaddayDictionary);
                }


                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectRMConsolidationReport", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Loadday", Paramday);
                    // Raw-material consolidation rows for the same load day.
                    List<RMConsolidation> load = new List<RMConsolidation>();
                    await conn.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Mixed unboxing: tables, ScrapPercent and Qty must arrive as int, and
                            // the other numeric columns as decimal or numeric. A float column
                            // would fail the (decimal?) cast.
                            load.Add(new RMConsolidation
                            {
                                RMCode = reader["RMCode"] == DBNull.Value ? null : reader["RMCode"].ToString(),
                                RMDescription = reader["RMDescription"] == DBNull.Value ? null : reader["RMDescription"].ToString(),
                                Size1 = reader["Size1"] == DBNull.Value ? null : reader["Size1"].ToString(),
                                Size2 = reader["Size2"] == DBNull.Value ? null : reader["Size2"].ToString(),
                                Size3 = reader["Size3"] == DBNull.Value ? null : reader["Size3"].ToString(),
                                tables = reader["tables"] == DBNull.Value ? null : (int?)reader["tables"],
                                ScrapPercent = reader["ScrapPercent"] == DBNull.Value ? null : (int?)reader["ScrapPercent"],
                                Qty = reader["Qty"] == DBNull.Value ? null : (int?)reader["Qty"],
                                SUOM = reader["SUOM"] == DBNull.Value ? null : reader["SUOM"].ToString(),
                                Table1OrTable2 = reader["Table1OrTable2"] == DBNull.Value ? null : (decimal?)reader["Table1OrTable2"],
                                AddPercent = reader["AddPercent"] == DBNull.Value ? null : (decimal?)reader["AddPercent"],
                                Total = reader["Total"] == DBNull.Value ? null : (decimal?)reader["Total"],
                                TotalwithQty = reader["TotalwithQty"] == DBNull.Value ? null : (decimal?)reader["TotalwithQty"],
                                RMS2 = reader["RMS2"] == DBNull.Value ? null : reader["RMS2"].ToString(),
                                RMS3 = reader["RMS3"] == DBNull.Value ? null : reader["RMS3"].ToString(),
                                InMetres = reader["InMetres"] == DBNull.Value ? null : (decimal?)reader["InMetres"],
                                NumberOfSheetsOrLengthRequired = reader["NumberOfSheetsOrLengthRequired"] == DBNull.Value ? null : (decimal?)reader["NumberOfSheetsOrLengthRequired"]
                            });
                        }
                    }

                    // Add to liststore
                    var loadday = load.Cast<object>().ToList();
                    // Third section, keyed raw-materials.
                    var loaddayDictionary = new KeyValuePair<string, List<Object>>("raw-materials", loadday);
                    liststore.Add(loaddayDictionary);
                }

                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectStoreReportTable1", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Loadday", Paramday);
                    // Store report rows whose quantities are counted in sheets.
                    List<StoreReportTable1> load = new List<StoreReportTable1>();
                    await conn.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // The lower-case column names here are the ones the reader looks up,
                            // unlike the Size1 columns of the component and raw-material sections.
                            load.Add(new StoreReportTable1
                            {
                                RMCode = reader["RMCode"] == DBNull.Value ? null : reader["RMCode"].ToString(),
                                RMDescription = reader["RMDescription"] == DBNull.Value ? null : reader["RMDescription"].ToString(),
                                size1 = reader["size1"] == DBNull.Value ? null : reader["size1"].ToString(),
                                size2 = reader["size2"] == DBNull.Value ? null : reader["size2"].ToString(),
                                size3 = reader["size3"] == DBNull.Value ? null : reader["size3"].ToString(),
                                tables = reader["tables"] == DBNull.Value ? null : (Int32?)reader["tables"],
                                NumberOfSheetsRequiredinNumbers = reader["NumberOfSheetsRequiredinNumbers"] == DBNull.Value ? null : (decimal?)reader["NumberOfSheetsRequiredinNumbers"],
                                NumberOfSheetsPerNesting = reader["NumberOfSheetsPerNesting"] == DBNull.Value ? null : (decimal?)reader["NumberOfSheetsPerNesting"],
                                NumberOfSheetsIssued = reader["NumberOfSheetsIssued"] == DBNull.Value ? null : (decimal?)reader["NumberOfSheetsIssued"],
                                Remarks = reader["Remarks"] == DBNull.Value ? null : reader["Remarks"].ToString()
                            });
                        }
                    }

                    // Add to liststore
                    var loadday = load.Cast<object>().ToList();
                    // Fourth section, keyed store-table-1.
                    var loaddayDictionary = new KeyValuePair<string, List<Object>>("store-table-1", loadday);
                    liststore.Add(loaddayDictionary);
                }
                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectStoreReportTable2", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Loadday", Paramday);
                    // Store report rows whose requirement is a length in metres.
                    List<StoreReportTable2> dummy = new List<StoreReportTable2>();
                    await conn.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // tables must be SQL int, and LengthRequiredinMetre and
                            // NumberOfSheetsIssued must be decimal-typed columns for the casts to
                            // succeed.
                            dummy.Add(new StoreReportTable2
                            {
                                RMCode = reader["RMCode"] == DBNull.Value ? null : reader["RMCode"].ToString(),
                                RMDescription = reader["RMDescription"] == DBNull.Value ? null : reader["RMDescription"].ToString(),
                                size1 = reader["size1"] == DBNull.Value ? null : reader["size1"].ToString(),
                                size2 = reader["size2"] == DBNull.Value ? null : reader["size2"].ToString(),
                                size3 = reader["size3"] == DBNull.Value ? null : reader["size3"].ToString(),
                                tables = reader["tables"] == DBNull.Value ? null : (Int32?)reader["tables"],
                                LengthRequiredinMetre = reader["LengthRequiredinMetre"] == DBNull.Value ? null : (decimal?)reader["LengthRequiredinMetre"],
                                NumberOfSheetsIssued = reader["NumberOfSheetsIssued"] == DBNull.Value ? null : (decimal?)reader["NumberOfSheetsIssued"],
                                Remarks = reader["Remarks"] == DBNull.Value ? null : reader["Remarks"].ToString()

                            });
                        }
                    }

                    // Add to liststore
                    var loadday = dummy.Cast<object>().ToList();
                    // Last section, keyed store-table-2.
                    var loaddayDictionary = new KeyValuePair<string, List<object>>("store-table-2", loadday);
                    liststore.Add(loaddayDictionary);
                }
                // Sent as 200 with all five sections, even when some have no rows.
                return liststore;
            }
             catch (Exception ex)
            {
                // A failure at any step discards the sections already read. If the consolidation
                // procedure had already run, its writes are not undone here, so the next call for
                // that day skips it.
                return StatusCode(500, "Error creating record");
            }

        }

    }






}
