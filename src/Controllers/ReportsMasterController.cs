/*
 * Serves read-only GET endpoints for report screens from SQL Server stored procedures. Each action
 * opens its own connection, runs one procedure with its route segments as named parameters, and
 * copies every row of the first result set into a list that ASP.NET Core returns as a JSON array.
 * The list actions return the values a client needs to build the next request: customer names lead
 * to item codes, item codes to load days, and load days to processes or handover pairs. For the
 * laser report, processes lead on to nesting numbers. The controller keeps no state between
 * requests and does not check that the values passed together belong together. Any exception
 * inside an action, from opening the connection to mapping a column, becomes a 500 with the same
 * fixed text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using Microsoft.Data.SqlClient;
using System.IO.Compression;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Configuration;

namespace Industries_WebApi.Controllers
{
    /// <summary>
    /// ApiController requires attribute routing, so each action carries a full Route template of
    /// its own. The [Controller] token resolves to ReportsMaster and [action] to the method name,
    /// so CustomerList answers GET api/ReportsMaster/CustomerList. Because the action name is part
    /// of every template, actions with the same number of segments never clash.
    /// </summary>
    [ApiController]
    public class ReportsMasterController : ControllerBase
    {
        private readonly IndustriesDBContext _context;
        /// <summary>
        /// This can be null when the "IndustriesDBConnection" entry is absent from configuration.
        /// Construction still succeeds, and the first OpenAsync then throws, so every action
        /// answers 500.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// The default activator creates controllers per request, so this runs once for each call
        /// and no connection or reader outlives the action that opened it.
        /// </summary>
        public ReportsMasterController(IndustriesDBContext context, IConfiguration configuration)
        {
            _context = context;
            // GetConnectionString reads the entry IndustriesDBConnection under the
            // ConnectionStrings section of configuration.
            _connectionString = configuration.GetConnectionString("IndustriesDBConnection");
        }

        /// <summary>
        /// Takes no input and returns the CustomerName column of every row, in the order the
        /// procedure yields them. An empty result set gives 200 with an empty array, not 404. These
        /// names are what MatchItemcodeListForCust takes as its CustName segment.
        /// </summary>
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> CustomerList()
        {
            try
            {
                // Connection, command and reader all sit in using blocks. They are disposed on
                // every exit, both the normal return of the list and the jump into the catch, so
                // the pooled connection is held only while this call runs.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectCustomerList", connection))
                {
                    // StoredProcedure makes SqlClient treat the command text as a procedure name
                    // and pass Parameters by their @ names; every action below depends on this for
                    // its parameters.
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<string> items = new List<string>();
                    // Opening is the first point that reaches the server, so an unreachable server
                    // or a failed login throws here and ends in the catch before any row is read.
                    await connection.OpenAsync();
                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        // ReadAsync returns false after the last row. Only the first result set is
                        // read, because NextResult is never called.
                        while (await rdr.ReadAsync())
                        {
                            // DBNull becomes a C# null rather than an empty string, so the JSON
                            // array can hold null entries. If the procedure returns no column
                            // named CustomerName, the indexer throws IndexOutOfRangeException,
                            // which the catch turns into a 500.
                            var item = rdr["CustomerName"] == DBNull.Value ? null : rdr["CustomerName"].ToString();
                            items.Add(item);
                        }
                    }
                    // The List converts implicitly to ActionResult<IEnumerable<string>>, which
                    // gives 200 with the list serialized as JSON.
                    return items;
                }
            }
            catch (Exception)
            {
                // The exception object is discarded, so the response body is this same fixed text
                // whatever the cause, whether connection, execution or column lookup.
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// CustName comes from a required route segment, so it is never null or empty here; a
        /// request without it matches no route and gets 404. Route values are URL-decoded, so a
        /// customer name with spaces must be sent percent-encoded.
        /// </summary>
        [Route("api/[Controller]/[action]/{CustName}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchItemcodeListForCust(string CustName)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchItemcodeListForCustomerForReports", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // AddWithValue infers the SQL type from the .NET value, so the string is sent
                    // as nvarchar sized to its length.
                    cmd.Parameters.AddWithValue("@CustomerName", CustName);
                    List<string> items = new List<string>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            // Lookup by name tries an exact match first and then a
                            // case-insensitive one, so "itemcode" also finds a column named
                            // ItemCode. Each returned value is what the load-day actions take as
                            // their Itemcode segment.
                            var item = rdr["itemcode"] == DBNull.Value ? null : rdr["itemcode"].ToString();
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// First step of the scanned-records drill-down: for one item code it returns the LoadDay
        /// column of each row. Those values feed the Loadday segment of the process list and of
        /// both scanned-records reports. The CTQ and signoff load-day actions further down have the
        /// same shape and differ only in the procedure they call.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchLoaddayListForItemcodeForScannedRecords(string Itemcode)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchLoaddayListForItemcodeForReports", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    List<string> items = new List<string>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            // LoadDay is turned into text with ToString. If the column is a date
                            // or numeric type, the text follows the server's current culture, and
                            // that text is what later actions receive back as Loadday.
                            var item = rdr["LoadDay"] == DBNull.Value ? null : rdr["LoadDay"].ToString();
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Narrows by item code and load day and returns the process column. Those values are the
        /// Process segment of the nesting-number list and of both the laser and the non-laser
        /// report.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchProcessListForItemcodeLoaddayForScannedRecords(string Itemcode, string Loadday)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchProcessListForItemcodeLoaddayForReports", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    // With StoredProcedure, SqlClient binds parameters by name, so the order of
                    // these Add calls does not have to match the order the procedure declares them
                    // in.
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    List<string> items = new List<string>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            var item = rdr["process"] == DBNull.Value ? null : rdr["process"].ToString();
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Returns the Nestingno column for one item code, load day and process. Its values fill
        /// the NestingNo segment of ScannedRecordsReportForLaser, the only report that takes a
        /// nesting number.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchNestingNoListForItemcodeLoaddayProcessForScannedRecords(string Itemcode, string Loadday,string Process)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchNestingNoListForItemcodeLoaddayProcessForReports", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    cmd.Parameters.AddWithValue("@Process", Process);
                    List<string> items = new List<string>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            // The lookup by name tolerates a case difference, so "Nestingno" also
                            // matches a column named NestingNo.
                            var item = rdr["Nestingno"] == DBNull.Value ? null : rdr["Nestingno"].ToString();
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Laser report filtered by all four drill-down values. Each row becomes a
        /// ScannedRecordReport holding Position, creator and creation date, all as strings.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}/{Process}/{NestingNo}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedRecordReport>>> ScannedRecordsReportForLaser(string Itemcode, string Loadday, string Process, string NestingNo)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectScannedRecordsReportForLaser", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    cmd.Parameters.AddWithValue("@Process", Process);
                    // The fourth parameter is what sets this report apart from the non-laser one,
                    // which sends only the first three.
                    cmd.Parameters.AddWithValue("@NestingNo", NestingNo);
                    List<ScannedRecordReport> items = new List<ScannedRecordReport>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            // Every field goes through ToString, so the JSON carries strings only.
                            // A createddate of a date type is formatted with the server's current
                            // culture, so the same stored value can read differently on servers
                            // with different regional settings.
                            var item = new ScannedRecordReport()
                            {
                                Position = rdr["Position"] == DBNull.Value ? null : rdr["Position"].ToString(),
                                Createdby = rdr["createdby"] == DBNull.Value ? null : rdr["createdby"].ToString(),
                                CreatedDate = rdr["createddate"] == DBNull.Value ? null : rdr["createddate"].ToString()
                            };
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Has the same three-segment route shape as the nesting-number list and the same row
        /// mapping as the laser report, but sends no nesting number. The Process segment here comes
        /// from MatchProcessListForItemcodeLoaddayForScannedRecords.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedRecordReport>>> ScannedRecordsReportForOtherThanLaser(string Itemcode, string Loadday, string Process)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectScannedRecordsReportForOtherThanLaser", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    cmd.Parameters.AddWithValue("@Process", Process);
                    List<ScannedRecordReport> items = new List<ScannedRecordReport>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            // Reads the same three column names as the laser report into the same
                            // type. A change to the fields of ScannedRecordReport needs both
                            // initializers edited.
                            var item = new ScannedRecordReport()
                            {
                                Position = rdr["Position"] == DBNull.Value ? null : rdr["Position"].ToString(),
                                Createdby = rdr["createdby"] == DBNull.Value ? null : rdr["createdby"].ToString(),
                                CreatedDate = rdr["createddate"] == DBNull.Value ? null : rdr["createddate"].ToString()
                            };
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// First step of the CTQ production drill-down. It has the same flow as the scanned-records
        /// load-day list but runs the CTQ production procedure, and its LoadDay values feed
        /// MatchProcessListForItemcodeLoaddayForCTQProduction.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchLoaddayListForItemcodeForCTQProduction(string Itemcode)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchLoaddayListForItemcodeForReportsCTQProduction", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    List<string> items = new List<string>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            // Null rows stay null in the array; a client that sends one back as
                            // Loadday has no segment to put it in, since the route requires a
                            // non-empty value.
                            var item = rdr["LoadDay"] == DBNull.Value ? null : rdr["LoadDay"].ToString();
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Returns the process values that go into the Process segment of
        /// ScannedRecordsReportForCTQProduction for the same item code and load day.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchProcessListForItemcodeLoaddayForCTQProduction(string Itemcode, string Loadday)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchProcessListForItemcodeLoaddayForReportsCTQProduction", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    List<string> items = new List<string>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            var item = rdr["process"] == DBNull.Value ? null : rdr["process"].ToString();
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// CTQ production report. Rows map to ScannedRecordReportCTQ, which adds Inspectorname to
        /// the three fields of the scanned-records report.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedRecordReportCTQ>>> ScannedRecordsReportForCTQProduction(string Itemcode, string Loadday, string Process)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectScannedRecordsReportForCTQProduction", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    cmd.Parameters.AddWithValue("@Process", Process);
                    List<ScannedRecordReportCTQ> items = new List<ScannedRecordReportCTQ>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            // Columns are looked up row by row. If the procedure returns no
                            // Inspectorname column, the first row throws and the whole call
                            // becomes a 500, though the other columns of that row were already
                            // read. A result set with no rows never reaches the indexer and
                            // returns an empty array.
                            var item = new ScannedRecordReportCTQ()
                            {
                                Position = rdr["Position"] == DBNull.Value ? null : rdr["Position"].ToString(),
                                Createdby = rdr["createdby"] == DBNull.Value ? null : rdr["createdby"].ToString(),
                                CreatedDate = rdr["createddate"] == DBNull.Value ? null : rdr["createddate"].ToString(),
                                Inspectorname = rdr["Inspectorname"] == DBNull.Value ? null : rdr["Inspectorname"].ToString()
                            };
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// First step of the CTQ quality drill-down. It mirrors the CTQ production load-day list
        /// against the quality procedure, and its values feed
        /// MatchProcessListForItemcodeLoaddayForCTQQuality.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchLoaddayListForItemcodeForCTQQuality(string Itemcode)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchLoaddayListForItemcodeForReportsCTQQuality", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    List<string> items = new List<string>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            var item = rdr["LoadDay"] == DBNull.Value ? null : rdr["LoadDay"].ToString();
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Returns the process values for the Process segment of ScannedRecordsReportForCTQQuality.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchProcessListForItemcodeLoaddayForCTQQuality(string Itemcode, string Loadday)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchProcessListForItemcodeLoaddayForReportsCTQQuality", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    List<string> items = new List<string>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            var item = rdr["process"] == DBNull.Value ? null : rdr["process"].ToString();
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// CTQ quality report. It has the same parameters and the same ScannedRecordReportCTQ
        /// mapping as the production report and differs only in the procedure it calls.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedRecordReportCTQ>>> ScannedRecordsReportForCTQQuality(string Itemcode, string Loadday, string Process)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectScannedRecordsReportForCTQQuality", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    cmd.Parameters.AddWithValue("@Process", Process);
                    List<ScannedRecordReportCTQ> items = new List<ScannedRecordReportCTQ>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            // Kept in step with the CTQ production initializer: both read the same
                            // four column names, so a new field on ScannedRecordReportCTQ needs
                            // both edited.
                            var item = new ScannedRecordReportCTQ()
                            {
                                Position = rdr["Position"] == DBNull.Value ? null : rdr["Position"].ToString(),
                                Createdby = rdr["createdby"] == DBNull.Value ? null : rdr["createdby"].ToString(),
                                CreatedDate = rdr["createddate"] == DBNull.Value ? null : rdr["createddate"].ToString(),
                                Inspectorname = rdr["Inspectorname"] == DBNull.Value ? null : rdr["Inspectorname"].ToString()
                            };
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// First step of the signoff production drill-down. Its LoadDay values feed
        /// MatchProcessListForItemcodeLoaddayForSignoffProduction.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchLoaddayListForItemcodeForSignoffProduction(string Itemcode)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchLoaddayListForItemcodeForReportsSignoffProduction", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    List<string> items = new List<string>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            var item = rdr["LoadDay"] == DBNull.Value ? null : rdr["LoadDay"].ToString();
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Unlike the other process lists, this returns one object per row holding a
        /// HandoverProcessFrom and HandoverProcessTo pair. A client passes both values of one pair
        /// as the last two segments of ScannedRecordsReportForSignoffProduction.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedSignoffReport>>> MatchProcessListForItemcodeLoaddayForSignoffProduction(string Itemcode, string Loadday)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchProcessListForItemcodeLoaddayForReportsSignoffProduction", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    List<ScannedSignoffReport> items = new List<ScannedSignoffReport>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            // Either field is null when its column is NULL. The trailing comma in
                            // the initializer is legal C# and adds nothing.
                            var item = new ScannedSignoffReport()
                            {
                                HandoverProcessFrom = rdr["HandoverProcessFrom"] == DBNull.Value ? null : rdr["HandoverProcessFrom"].ToString(),
                                HandoverProcessTo = rdr["HandoverProcessTo"] == DBNull.Value ? null : rdr["HandoverProcessTo"].ToString(),
                            };
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Four required segments. The handover pair travels as two separate parameters, so From
        /// and To must come from the same row of the process list for the pair to match what that
        /// list returned.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}/{HandoverProcessFrom}/{HandoverProcessTo}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedRecordReportSignoff>>> ScannedRecordsReportForSignoffProduction(string Itemcode, string Loadday, string HandoverProcessFrom, string HandoverProcessTo)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectScannedRecordsReportForSignoffProduction", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    cmd.Parameters.AddWithValue("@HandoverProcessFrom", HandoverProcessFrom);
                    cmd.Parameters.AddWithValue("@HandoverProcessTo", HandoverProcessTo);
                    List<ScannedRecordReportSignoff> items = new List<ScannedRecordReportSignoff>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            // (int?) is an unboxing cast, so it works only when the column comes
                            // back as a 32-bit int. An int 12 gives Totalqty 12 and NULL gives
                            // null, but a bigint, smallint or decimal column throws
                            // InvalidCastException, which the catch reports as 500.
                            var item = new ScannedRecordReportSignoff()
                            {
                                Totalqty = rdr["Totalqty"] == DBNull.Value ? null : (int?)rdr["Totalqty"],
                                Receivedqty = rdr["Receivedqty"] == DBNull.Value ? null : (int?)rdr["Receivedqty"],
                                Signeddate = rdr["Signeddate"] == DBNull.Value ? null : rdr["Signeddate"].ToString(),
                                Acceptorname = rdr["Acceptorname"] == DBNull.Value ? null : rdr["Acceptorname"].ToString()
                            };
                            // Quantities stay numbers in the JSON, while Signeddate and
                            // Acceptorname are strings; Signeddate follows the current culture if
                            // it is a date type.
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// First step of the signoff quality drill-down. Its LoadDay values feed
        /// MatchProcessListForItemcodeLoaddayForSignoffQuality.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchLoaddayListForItemcodeForSignoffQuality(string Itemcode)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchLoaddayListForItemcodeForReportsSignoffQuality", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    List<string> items = new List<string>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            var item = rdr["LoadDay"] == DBNull.Value ? null : rdr["LoadDay"].ToString();
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Returns handover pairs in the same ScannedSignoffReport shape as the production version.
        /// Each pair's two values go to ScannedRecordsReportForSignoffQuality.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedSignoffReport>>> MatchProcessListForItemcodeLoaddayForSignoffQuality(string Itemcode, string Loadday)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectMatchProcessListForItemcodeLoaddayForReportsSignoffQuality", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    List<ScannedSignoffReport> items = new List<ScannedSignoffReport>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            var item = new ScannedSignoffReport()
                            {
                                HandoverProcessFrom = rdr["HandoverProcessFrom"] == DBNull.Value ? null : rdr["HandoverProcessFrom"].ToString(),
                                HandoverProcessTo = rdr["HandoverProcessTo"] == DBNull.Value ? null : rdr["HandoverProcessTo"].ToString(),
                            };
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Error creating record");
            }
        }

        /// <summary>
        /// Signoff quality report. It takes the same four segments as the production report and
        /// differs only in the procedure it calls.
        /// </summary>
        [Route("api/[Controller]/[action]/{Itemcode}/{Loadday}/{HandoverProcessFrom}/{HandoverProcessTo}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedRecordReportSignoff>>> ScannedRecordsReportForSignoffQuality(string Itemcode, string Loadday, string HandoverProcessFrom, string HandoverProcessTo)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(_connectionString))
                using (SqlCommand cmd = new SqlCommand("dbo.spSelectScannedRecordsReportForSignoffQuality", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Itemcode", Itemcode);
                    cmd.Parameters.AddWithValue("@Loadday", Loadday);
                    cmd.Parameters.AddWithValue("@HandoverProcessFrom", HandoverProcessFrom);
                    cmd.Parameters.AddWithValue("@HandoverProcessTo", HandoverProcessTo);
                    List<ScannedRecordReportSignoff> items = new List<ScannedRecordReportSignoff>();
                    await connection.OpenAsync();

                    using (SqlDataReader rdr = await cmd.ExecuteReaderAsync())
                    {
                        while (await rdr.ReadAsync())
                        {
                            // Same unboxing rule as the production report: Totalqty and
                            // Receivedqty must arrive as 32-bit ints or the cast throws and the
                            // call returns 500.
                            var item = new ScannedRecordReportSignoff()
                            {
                                Totalqty = rdr["Totalqty"] == DBNull.Value ? null : (int?)rdr["Totalqty"],
                                Receivedqty = rdr["Receivedqty"] == DBNull.Value ? null : (int?)rdr["Receivedqty"],
                                Signeddate = rdr["Signeddate"] == DBNull.Value ? null : rdr["Signeddate"].ToString(),
                                Acceptorname = rdr["Acceptorname"] == DBNull.Value ? null : rdr["Acceptorname"].ToString()
                            };
                            items.Add(item);
                        }
                    }
                    return items;
                }
            }
            catch (Exception)
            {
                // As in every action, an empty result set never reaches this catch; it returns 200
                // with an empty array.
                return StatusCode(500, "Error creating record");
            }
        }
    }
}
