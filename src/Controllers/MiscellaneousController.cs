/*
 * Serves lookup endpoints for item codes, customers, nesting indent sheets and CTQ scan counts;
 * every action is a GET under api/Miscellaneous/{action} that runs one SQL SELECT batch using
 * values taken from the route. Actions that return row shapes run raw SQL through the EF Core
 * context with FromSqlRaw, which turns each {n} placeholder into a database parameter. Actions
 * that return plain text go through ReadStringListAsync, which rewrites the same placeholders to
 * @p0, @p1 and so on, on its own SqlConnection. Several actions form cascades the client calls in
 * order: a loading day gives RM sizes, day plus size gives RM codes, and all three give item
 * codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Industries_WebApi.Models;
using Microsoft.AspNetCore.Cors;
using QRCoder;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;

namespace Industries_WebApi.Controllers
{
    [ApiController]
    public partial class MiscellaneousController : ControllerBase
    {
        /// <summary>
        /// EF Core context for the actions that map rows into model types; actions that return bare
        /// strings use ReadStringListAsync instead.
        /// </summary>
        private readonly IndustriesDBContext _context;
        private readonly string _connectionString;
        private readonly IConfiguration _config;
        private string SPL_CHAR_FOR_QR = ",";
        private string SPL_CHAR_PIPE = "|";

        public MiscellaneousController(IndustriesDBContext context, IConfiguration configuration)
        {
            _context = context;
            _config = configuration;
            // The connection string is read once per controller instance and used by
            // ReadStringListAsync and by the stored-procedure actions of the other pieces.
            _connectionString = configuration.GetConnectionString("IndustriesDBConnection");
        }

        // Missing ItemCode List Get
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<MissingItemcode>>> MissingItemcode()
        {
            // The table-valued function is queried with no parameters, so the whole result is
            // returned unfiltered.
            return await _context.MissingItemcode.FromSqlRaw("Select * from fnGetItemCodeDetails()").ToListAsync();
        }
        // Missing ItemCode List Get

        // Missing ItemCode List In Assembly Master Get
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<MissingItemcodeinAssemblyMaster>>> MissingItemcodeinAssemblyMaster()
        {
            // Lists the sno of item codes whose S_No never appears as an iaccno in the assembly
            // view. Under SQL NOT IN rules, a single NULL iaccno makes the condition unknown for
            // every row, and the list comes back empty.
            return await _context.MissingItemcodeinAssemblyMasters.FromSqlRaw("select sno from fnGetItemCodeDetails() where S_No not in (select iaccno from vw_RCV_ASSEMBLY_ITEM_ACC_DTLS group by iaccno)").ToListAsync();
        }
        // Missing ItemCode List In Assembly Master Get

        // Missing ItemCode List In Component Master Get
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<MissingItemcodeinComponentMaster>>> MissingItemcodeinComponentMaster()
        {
            // Same shape as the assembly check above, but tested against icmpeqptno in the
            // component view, with the same NOT IN behaviour on NULLs.
            return await _context.MissingItemcodeinComponentMasters.FromSqlRaw("select sno from fnGetItemCodeDetails() where S_No not in (select icmpeqptno from vw_RCV_COMPONENT_MST_EQPT_DTLS group by icmpeqptno)").ToListAsync();
        }
        // Missing ItemCode List In Component Master Get

        // Customer List Gets
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> CustomerList()
        {
            // DISTINCT removes repeated names, but no ORDER BY is given, so the order of the names
            // is up to the database.
            string customerList = "Select distinct CUST_NAME from customer";
            string[] custListArray = await ReadStringListAsync(customerList);
            return custListArray;
        }
        // Customer List Gets

        // MatchItemcodeLIst Get
        [Route("api/[Controller]/[action]/{poitemcode}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchItemcodeList(string poitemcode)
        {
            // Prefix search: the route value is concatenated with '%', so "AB" matches "AB12" and
            // "ABX". Any % or _ typed by the client also acts as a LIKE wildcard.
            string _poitemcode = "Select distinct Itemcode from assemblyorder where Itemcode like {0} + '%' order by Itemcode";
            string[] poitemcodelist = await ReadStringListAsync(_poitemcode, poitemcode);
            return poitemcodelist;
        }
        // MatchItemcodeLIst Get

        // MatchItemcodeLIstForCust Get
        [Route("api/[Controller]/[action]/{CustName}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> MatchItemcodeListForCust(string CustName)
        {
            // Returns item codes the customer has in repeatassmbattfacility that do not yet appear
            // in assemblyorder. CustName must match exactly.
            string _poitemcode = "Select distinct Itemcode from repeatassmbattfacility where Itemcode not in (Select Itemcode from assemblyorder) and CustName={0} order by Itemcode";
            string[] poitemcodelist = await ReadStringListAsync(_poitemcode, CustName);
            return poitemcodelist;
        }
        // MatchItemcodeLIstForCust Get
        // NestingRMSizeList Get
        [Route("api/[Controller]/[action]/{Paramday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> NestingRMSizeList(string Paramday)
        {
            // First step of the nesting cascade: the loading date picks the distinct RM sizes,
            // returned as text for the next call.
            string _Paramday = "Select Distinct RecptItemCode From tCPN_RMLCSHEET_SAP_DETAILS (Nolock) Where LoadingDate = {0}";
            string[] Paramdaylist = await ReadStringListAsync(_Paramday, Paramday);
            return Paramdaylist;
        }
        // NestingRMSizeList Get

        // NestingRMCodeList Get
        [Route("api/[Controller]/[action]/{Paramday}/{RMSize}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> NestingRMCodeList(string Paramday, string RMSize)
        {
            // Second step: the RM codes available for the day and the RM size chosen from
            // NestingRMSizeList.
            string _Paramday = "Select Distinct RecptUOMCode From tCPN_RMLCSHEET_SAP_DETAILS (Nolock) Where LoadingDate = {0} And RecptItemCode = {1}";
            string[] Paramdaylist = await ReadStringListAsync(_Paramday, Paramday, RMSize);
            return Paramdaylist;
        }
        // NestingRMCodeList Get

        // NestingItemCodeListForInsert Get
        [Route("api/[Controller]/[action]/{Paramday}/{RMSize}/{RMCode}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<NestingItemCodeList>>> NestingItemCodeListForInsert(string Paramday, string RMSize, string RMCode)
        {
            string _Paramday = "Select Distinct Itemcode From tCPN_RMLCSHEET_SAP_DETAILS (Nolock) Where LoadingDate = {0} And RecptItemCode = {1} And RecptUOMCode = {2} Order By Itemcode";
            // Third step for inserts: every item code for the day, size and code. Nothing already
            // nested is excluded here.
            var result = await _context.NestingItemCodeListForInsert.FromSqlRaw(_Paramday, Paramday, RMSize, RMCode).ToListAsync();
            return result;
        }
        // NestingItemCodeListForInsert Get

        // NestingItemCodeListForUpdate Get
        [Route("api/[Controller]/[action]/{Paramday}/{RMSize}/{RMCode}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<NestingItemCodeList>>> NestingItemCodeListForUpdate(string Paramday, string RMSize, string RMCode)
        {
            // Placeholder {0} appears twice; FromSqlRaw binds both to the same day value. Items
            // already present in the nesting indent for that day are dropped, so only item codes
            // not yet nested remain.
            string _Paramday = "Select Distinct Itemcode From tCPN_RMLCSHEET_SAP_DETAILS (Nolock) Where LoadingDate = {0} And RecptItemCode = {1} And RecptUOMCode = {2} And Itemcode Not In ( Select Distinct ItemCode from tCPN_RMLCSHEET_NestingIndent (Nolock) Where LoadingDay = {0}) Order By Itemcode";
            var result = await _context.NestingItemCodeListForUpdate.FromSqlRaw(_Paramday, Paramday, RMSize, RMCode).ToListAsync();
            return result;
        }
        // NestingItemCodeListForUpdate Get

        // DummyNestingRMSizeList Get
        [Route("api/[Controller]/[action]/{Paramday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> DummyNestingRMSizeList(string Paramday)
        {
            // Mirrors NestingRMSizeList against the _DUMMY copy of the SAP details table.
            string _Paramday = "Select Distinct RecptItemCode From tCPN_RMLCSHEET_SAP_DETAILS_DUMMY (Nolock) Where LoadingDate = {0}";
            string[] Paramdaylist = await ReadStringListAsync(_Paramday, Paramday);
            return Paramdaylist;
        }
        // DummyNestingRMSizeList Get

        // DummyNestingRMCodeList Get
        [Route("api/[Controller]/[action]/{Paramday}/{RMSize}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> DummyNestingRMCodeList(string Paramday, string RMSize)
        {
            // Mirrors NestingRMCodeList against the _DUMMY table.
            string _Paramday = "Select Distinct RecptUOMCode From tCPN_RMLCSHEET_SAP_DETAILS_DUMMY (Nolock) Where LoadingDate = {0} And RecptItemCode = {1}";
            string[] Paramdaylist = await ReadStringListAsync(_Paramday, Paramday, RMSize);
            return Paramdaylist;
        }
        // DummyNestingRMCodeList Get

        // DummyNestingItemCodeListForInsert Get
        [Route("api/[Controller]/[action]/{Paramday}/{RMSize}/{RMCode}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<NestingItemCodeList>>> DummyNestingItemCodeListForInsert(string Paramday, string RMSize, string RMCode)
        {
            string _Paramday = "Select Distinct Itemcode From tCPN_RMLCSHEET_SAP_DETAILS_DUMMY (Nolock) Where LoadingDate = {0} And RecptItemCode = {1} And RecptUOMCode = {2} Order By Itemcode";
            // The result maps into the same NestingItemCodeListForInsert set as the non-dummy
            // action, so both queries must keep the single Itemcode column.
            var result = await _context.NestingItemCodeListForInsert.FromSqlRaw(_Paramday, Paramday, RMSize, RMCode).ToListAsync();
            return result;
        }
        // DummyNestingItemCodeListForInsert Get

        // DummyNestingItemCodeListForUpdate Get
        [Route("api/[Controller]/[action]/{Paramday}/{RMSize}/{RMCode}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<NestingItemCodeList>>> DummyNestingItemCodeListForUpdate(string Paramday, string RMSize, string RMCode)
        {
            // The item codes come from the _DUMMY table, but the exclusion still checks the
            // regular tCPN_RMLCSHEET_NestingIndent for the same day.
            string _Paramday = "Select Distinct Itemcode From tCPN_RMLCSHEET_SAP_DETAILS_DUMMY (Nolock) Where LoadingDate = {0} And RecptItemCode = {1} And RecptUOMCode = {2} And Itemcode Not In ( Select Distinct ItemCode from tCPN_RMLCSHEET_NestingIndent (Nolock) Where LoadingDay = {0}) Order By Itemcode";
            var result = await _context.NestingItemCodeListForUpdate.FromSqlRaw(_Paramday, Paramday, RMSize, RMCode).ToListAsync();
            return result;
        }
        // DummyNestingItemCodeListForUpdate Get

        // NestingLoadday Get
        [Route("api/[Controller]/[action]")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> NestingLoadday()
        {
            // Has no parameters, so ReadStringListAsync gets an empty values array and the SQL is
            // used as written. Each value is converted to text, so a date column comes back as a
            // string.
            string NestingLoadday = "Select Distinct LoadingDday From tCPN_RMLCSHEET_SAP_DETAILS";
            string[] NestingLoaddayList = await ReadStringListAsync(NestingLoadday);
            return NestingLoaddayList;
        }
        // NestingLoadday Get

        // NestingNumber Get
        [Route("api/[Controller]/[action]/{Loadday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> NestingNumberList(string Loadday)
        {
            // Lists the nesting numbers recorded in the indent for one loading day; the client
            // passes one of them to NestingPrintDetails.
            string _Loadday = "Select Distinct NestingNumber From tCPN_RMLCSHEET_NestingIndent Where LoadingDay = {0}";
            string[] Loadlay = await ReadStringListAsync(_Loadday, Loadday);
            return Loadlay;
        }
        // NestingNumber Get

        // NestingPrintDetails Get
        [Route("api/[Controller]/[action]/{LoadDay}/{NestingNum}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<NestingPrintDetails>>> NestingPrintDetails(string LoadDay, string NestingNum)
        {
            // Print rows for one day and nesting number, ordered by PrintNum. An item is left out
            // when the IGNORE_ITEM table lists it for that same day and nest number. A NULL
            // Heat_batch becomes an empty string, and LoadingDDay is cut to a date.
            string _Loadday = "Select Distinct a.CustomerCode, CONVERT(Date, a.LoadingDDay)as LoadingDDay, a.NestNum, a.ItemCode, a.Pattern, a.RMSize, a.RMCode, a.Nesting, ISNULL(a.Heat_batch, '') as Heat_batch, a.PrintNum, a.StartDt From tCPN_RMLCSHEET_NestingIndent (Nolock) as a Where LoadingDay = {0} And NestingNumber = {1} AND a.ItemCode NOT IN (Select Distinct IGNORE_ITEM_CODE From tCPN_RMLCSHEET_NestingIndent_IGNORE_ITEM (Nolock) Where LoadingDday = {0} And NestNum = {1}  ) order by PrintNum";
            var result = await _context.NestingPrintDetails.FromSqlRaw(_Loadday, LoadDay, NestingNum).ToListAsync();
            return result;
        }
        // NestingPrintDetails Get

        // Other Than Laser List Get
        [Route("api/[Controller]/[action]/{Loadday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<OtherthanLaserList>>> OtherthanLaserList(string Loadday)
        {
            // Left outer join followed by "b.ItemCode is null" keeps only the items loaded on that
            // day that have no nesting indent row for the same day.
            string _Loadday = "Select Distinct a.ItemCode as itemcode From tCPN_RMLCSHEET_SAP_DETAILS_LOADING (Nolock) as a Left outer join tCPN_RMLCSHEET_NestingIndent (Nolock) as b On a.ItemCode = b.ItemCode and a.LoadingDDay = b.LoadingDDay Where a.LoadingDDay = {0} And b.ItemCode is null";
            var result = await _context.OtherthanLaserList.FromSqlRaw(_Loadday, Loadday).ToListAsync();
            return result;
        }
        // Other Than Laser List Get

        // NestingItemcode Get
        [Route("api/[Controller]/[action]/{Loadday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<NestingItemcodeDetails>>> NestingItemcodeList(string Loadday)
        {
            // Same ignore rule as NestingPrintDetails, but the ignore list is matched only by day,
            // so an item ignored under any nest number that day is excluded.
            string _Loadday = "Select Distinct a.ItemCode From tCPN_RMLCSHEET_NestingIndent (Nolock) as a Where LoadingDay = {0} And ItemCode NOT IN (Select Distinct IGNORE_ITEM_CODE From tCPN_RMLCSHEET_NestingIndent_IGNORE_ITEM (Nolock) Where LoadingDday = {0}) order by a.ItemCode";
            var result = await _context.NestingItemcodeList.FromSqlRaw(_Loadday, Loadday).ToListAsync();
            return result;
        }
        // NestingItemcode Get

        // NestingRePrintDetails Get
        [Route("api/[Controller]/[action]/{LoadDay}/{Itemcode}/{Printnum}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<NestingPrintDetails>>> NestingRePrintDetails(string LoadDay, string Itemcode, int Printnum)
        {
            // Printnum is bound as an int; a route value that does not parse fails model binding,
            // and [ApiController] then answers 400 before the query runs. Unlike
            // NestingPrintDetails, the ignore list is not applied here.
            string _Loadday = "Select Distinct CustomerCode, CONVERT(Date, LoadingDDay)as LoadingDDay, NestNum, ItemCode, Pattern, RMSize, RMCode, Nesting, ISNULL(Heat_batch, '') as Heat_batch, PrintNum, StartDt From tCPN_RMLCSHEET_NestingIndent (Nolock) Where LoadingDday = {0} And ItemCode = {1} And PrintNum = {2}";
            var result = await _context.NestingPrintDetails.FromSqlRaw(_Loadday, LoadDay, Itemcode, Printnum).ToListAsync();
            return result;
        }
        // NestingRePrintDetails Get

        // ScannedCTQDetails Get
        [Route("api/[Controller]/[action]/{Itemcode}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ScannedCTQDetails>>> ScannedCTQDetails(string Itemcode, string Process)
        {
            // Returns one row whose Apay column holds the count of distinct CTQIDs scanned for the
            // item and process, or 0 when none match.
            string _itemcode = "Select COUNT(distinct(CTQID)) as Apay From AssemblyCTQ Where Itemcode = {0} And Process = {1} ";
            var result = await _context.ScannedCTQDetails.FromSqlRaw(_itemcode, Itemcode, Process).ToListAsync();
            return result;
        }
        // ScannedCTQDetails Get
        // Get MYPass Count
        [Route("api/[Controller]/[action]/{Loadday}/{Itemcode}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> ScannedRecordsCount(string Loadday, string Itemcode, string Process)
        {
            // The variable assignment produces no result set, so the reader sees only the final
            // SELECT. When no row matches, the variable keeps its initial 0 and "0" is returned.
            string _Loadday = "Declare @Readfrom as Int = 0 " +
                                                "Select @Readfrom = ReadFrom From tbl_AssemblyProductionDetails " +
                                                "Where LoadingDay = {0} And Itemcode = {1} And Process = {2} " +
                                                "Select @Readfrom as MyPassCount";
            string[] Loadlay = await ReadStringListAsync(_Loadday, Loadday, Itemcode, Process);
            return Loadlay;
        }
        // Get MYPass Count

        // Get Required CTQ% Count
        [Route("api/[Controller]/[action]/{Loadday}/{Itemcode}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> ScannedRequiredCTQPercentageCount(string Loadday, string Itemcode, string Process)
        {
            // The Process filter is fixed to 'CTQ_Quality' in the SQL text. The cast to int drops
            // any fractional part of the required count.
            string _Loadday = "Select cast(((ApprovedPercentage/100)*ActualPqty)as int) As Readfrom From tCPN_RMLCSHEET_NestingIndent Where LoadingDday = {0} And ItemCode = {1} And Process = 'CTQ_Quality' ";
            string[] Loadlay = await ReadStringListAsync(_Loadday, Loadday, Itemcode, Process);
            return Loadlay;
        }
        // Get Required CTQ% Count

        // Get My Production Count
        [Route("api/[Controller]/[action]/{Loadday}/{Itemcode}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> ScannedCTQProductionRecordsCount(string Loadday, string Itemcode, string Process)
        {
            // The first statement only sets a variable, so the reader's result set is the FinalKit
            // ReadFrom rows unioned with the CTQ_Production required count. The required count
            // defaults to 0 when no row sets it. UNION removes duplicates, so equal values
            // collapse to one row.
            string _Loadday = "Declare @ReadfromPercentage as Int = 0 "+
                                            "Select @ReadfromPercentage = cast(((ApprovedPercentage/100)*ActualPqty)as int) From tCPN_RMLCSHEET_NestingIndent Where LoadingDday = {0} And ItemCode = {1} And Process = 'CTQ_Production' "+
                                            "Select [ReadFrom] From tbl_AssemblyProductionDetails Where LoadingDay = {0} And Itemcode = {1} And Process = {2} And FinalKit = 'FinalKit' "+
                                            "Union( "+
                                            "Select @ReadfromPercentage as ReadFrom )";
            var result = await ReadStringListAsync(_Loadday, Loadday, Itemcode, Process);
            // With exactly two rows, the values are ordered descending by string comparison, so
            // "25" and "10" come back as "25", "10". Any other row count is returned in database
            // order.
            if (result.Count() == 2)
            {
                return result.OrderByDescending(x => x).ToArray();
            }
            else
            {
                return result;
            }

        }
        // Get My Production Count

        // Get My Quality Count
        [Route("api/[Controller]/[action]/{Loadday}/{Itemcode}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> ScannedCTQQualityRecordsCount(string Loadday, string Itemcode, string Process)
        {
            // Sums Actualcount, excluding the 'Not Accepted' and 'Missing' locations. Rows whose
            // Actuallocation is NULL also drop out, because <> with NULL is never true. ISNULL
            // turns an empty sum into 0.
            string _Loadday = "Select isnull(Sum(Actualcount),0) as ReadFrom From tblProgramwiseCTQCount Where Loadday = {0} And Itemcode = {1} And Process = {2} AND Actuallocation <> 'Not Accepted' AND Actuallocation <> 'Missing' ";
            string[] Loadlay = await ReadStringListAsync(_Loadday, Loadday, Itemcode, Process);
            return Loadlay;
        }
        // Get My Quality Count

        // Get CTQ Quality Approved 
        [Route("api/[Controller]/[action]/{Loadday}/{Itemcode}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> ScannedApprovedCTQQualityRecordsCount(string Loadday, string Itemcode, string Process)
        {
            // Same query and filters as ScannedCTQQualityRecordsCount, so both actions return the
            // same sum for the same route values.
            string _Loadday = "Select isnull(Sum(Actualcount),0) as ReadFrom From tblProgramwiseCTQCount Where Loadday = {0} And Itemcode = {1} And Process = {2} AND Actuallocation <> 'Not Accepted' AND Actuallocation <> 'Missing' ";
            string[] Loadlay = await ReadStringListAsync(_Loadday, Loadday, Itemcode, Process);
            return Loadlay;
        }
        // Get CTQ Quality Approved

        // Get My Production Physical Qty Accepted
        [Route("api/[Controller]/[action]/{Loadday}/{Itemcode}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> ScannedPhysicalQtyAcceptanceCountFromCTQProduction(string Loadday, string Itemcode, string Process)
        {
            // GroupIDMain is matched against the loading-day value. If the first NestingIndent
            // found is 0, the sum comes from the physical-quantity log. Otherwise the sum of Read
            // is multiplied by NestingIndent: Read totals 12 with NestingIndent 3 gives 36. When
            // no issue row exists, the comparison is NULL, so the ELSE branch runs and the NULL
            // product becomes 0. TOP 1 has no ORDER BY, so with several rows which one is used is
            // not fixed.
            string _Loadday = "IF ((Select Top 1 nestingindent from S_tMyCTQProductionAssemblyIssue Where GroupIDMain = {0} And ItemCode = {1} ) = 0) " +
                                                "Select Isnull(Sum(Readfrom),0) as ReadFrom From tMyCTQProductionLog_PhysicalQtyAccepted Where Loadday = {0} And Itemcode = {1} And Process = {2} AND Process like '%Production%' " +
                                            "Else " +
                                                "Select  Isnull(SUM(Read) * (Select Top 1 NestingIndent from S_tMyCTQProductionAssemblyIssue Where GroupIDMain = {0} And ItemCode = {1}),0) as ReadFrom From REJECTED_ITEMCODE_DETAILS Where Loadday = {0} And Itemcode = {1} And Process = {2} AND ActualLocation = 'Accepted' ";
            string[] Loadlay = await ReadStringListAsync(_Loadday, Loadday, Itemcode, Process);
            return Loadlay;
        }
        // Get My Production Physical Qty Accepted

        // Get My Quality Physical Qty Accepted
        [Route("api/[Controller]/[action]/{Loadday}/{Itemcode}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> ScannedPhysicalQtyAcceptanceCountFromCTQQuality(string Loadday, string Itemcode, string Process)
        {
            // Process must equal the route value and also contain "Quality". A missing
            // NestingIndent row makes the product NULL, which ISNULL turns into 0.
            string _Loadday = "Select Isnull(SUM(Read) * (Select Top 1 NestingIndent from S_tMyCTQProductionAssemblyIssue Where GroupIDMain = {0} And ItemCode = {1}),0) as ReadFrom From REJECTED_ITEMCODE_DETAILS Where Loadday = {0} And Itemcode = {1} And Process = {2} AND ActualLocation = 'Accepted' AND Process like '%Quality%'";
            string[] Loadlay = await ReadStringListAsync(_Loadday, Loadday, Itemcode, Process);
            return Loadlay;
        }
        // Get My Quality Physical Qty Accepted

        // Get CTQ Production Min Qty For Print
        [Route("api/[Controller]/[action]/{Loadday}/{Itemcode}/{Process}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<string>>> ScannedCTQProductionResult(string Loadday, string Itemcode, string Process)
        {
            // Returns the smaller of the required quantity (percentage/100 × ActualPqty) and the
            // FinalKit ReadFrom total, both as numeric(18,5). For example, 50% of 40 gives
            // 20.00000 against a total of 15, so 15.00000 is returned. MIN ignores NULLs, and when
            // both are NULL the '0' fallback gives 0. The scalar subqueries raise an error if more
            // than one indent row matches.
            string _Loadday = "Select ISNULL(MIN(ReadFrom),'0') as ReadFrom from ( " +
                                                "Select cast(((select cast(ApprovedPercentage as numeric(18,5)) from tCPN_RMLCSHEET_NestingIndent Where LoadingDday = {0} And ItemCode = {1} And Process = {2})/100)*(Select cast(ActualPqty as numeric(18,5)) from tCPN_RMLCSHEET_NestingIndent Where LoadingDday = {0} And ItemCode = {1} And Process = {2})as numeric(18,5)) as ReadFrom " +
                                                "Union( " +
                                                "Select cast(Sum(ReadFrom)as numeric(18,5))as ReadFrom From tbl_AssemblyProductionDetails Where LoadingDay = {0} And Itemcode = {1} And Process = {2} And FinalKit = 'FinalKit') " +
                                                ")Result ";
            string[] result = await ReadStringListAsync(_Loadday, Loadday, Itemcode, Process);
            return result;
        }
        // Get CTQ Production Min Qty For Print

        // Get Processcolor List Get
        [Route("api/[Controller]/[action]/{Loadday}")]
        [HttpGet]
        public async Task<ActionResult<IEnumerable<Trackreport>>> Processcolor(string Loadday)
        {
            // FOR XML PATH('') joins the distinct ",location" strings into one value, and STUFF
            // removes the leading comma: rows A and B give ",A,B", which becomes "A,B". NULL
            // locations add nothing, XML-special characters come back entity-escaped, and with no
            // rows the result is NULL.
            string _Loadday = "Select STUFF((select distinct coalesce(','+AllowedLocations,'') From dbo.tCPN_RMLCSHEET_NestingIndent Where LoadingDday = {0} For XML PATH('')), 1, 1, '') as TotalAllowedLocations";
            var result = await _context.Trackreport.FromSqlRaw(_Loadday, Loadday).ToListAsync();
            return result;
        }
        // Processcolor List Get

        // Runs a query with parameters {0}, {1}, ... and returns the first column of each row as text
        private async Task<string[]> ReadStringListAsync(string sql, params object[] values)
        {
            // Builds the names @p0, @p1, ... in the same order as the values, so string.Format
            // replaces {0} with @p0 and so on. A {0} used twice in the SQL refers to one
            // parameter.
            var names = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                names[i] = "@p" + i;
            }

            var list = new List<string>();
            // Each call opens and disposes its own connection, separate from the EF context's
            // connection.
            using (var connection = new SqlConnection(_connectionString))
            using (var command = new SqlCommand(string.Format(sql, names), connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // A null value is sent as DBNull, because ADO.NET leaves out parameters whose
                    // value is null. AddWithValue infers the SQL type from the CLR value, so route
                    // strings go as nvarchar and Printnum-style ints as int.
                    command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                }
                await connection.OpenAsync();
                // Only the first result set is read, which is why batches that begin with DECLARE
                // or variable assignments still return their final SELECT.
                using (var reader = await command.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        // Only column 0 is read. A database NULL becomes a null element, and any
                        // other value goes through Convert.ToString, so numbers and dates are
                        // formatted using the current culture.
                        list.Add(reader.IsDBNull(0) ? null : Convert.ToString(reader.GetValue(0)));
                    }
                }
            }
            // With no rows, the array is empty and the action returns an empty JSON array rather
            // than 404.
            return list.ToArray();
        }
    }
}
