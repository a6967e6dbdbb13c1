/*
 * Drives the scan endpoints end to end through the AppFactory fixture. Each test first empties the
 * tables it uses with raw SQL, then seeds them, either by posting JSON batches to a controller or
 * by inserting rows directly. It then reads the rows back through the controller routes and the
 * Miscellaneous count actions. Tests in the "db" collection share the fixture and its database, so
 * no test relies on rows left by another. Scan, Ctq and Handover build anonymous payloads whose
 * property names are the JSON fields the controllers bind, and Strings turns a count action's JSON
 * array into strings.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Industries_WebApi.Tests
{
    /// <summary>The scan controllers and the scan counts of MiscellaneousController.</summary>
    [Collection("db")]
    public class ScanTests
    {
        /// <summary>
        /// Fixture from the "db" collection; Get, Send, Call, Sql and CreateClient on it are how
        /// these tests reach the app and its database.
        /// </summary>
        private readonly AppFactory _app;

        public ScanTests(AppFactory app) => _app = app;

        /// <summary>
        /// Query("D1", "IT1", "CUT") gives "?Loadday=D1&amp;Itemcode=IT1&amp;Process=CUT"; values
        /// are not escaped, so test codes must not hold '&amp;', '=' or spaces.
        /// </summary>
        private static string Query(string loadday, string itemcode, string process) =>
            $"?Loadday={loadday}&Itemcode={itemcode}&Process={process}";

        /// <summary>
        /// Casts each element of the returned JSON array to string, so a count answered as ["3"]
        /// becomes { "3" } and a JSON null element becomes a null string, which the required-CTQ
        /// check relies on.
        /// </summary>
        private async Task<string[]> Strings(string action, string query) =>
            (await _app.Get("/api/Miscellaneous/" + action + query)).Select(t => (string)t).ToArray();

        /// <summary>
        /// The key is built here as loadday|itemcode|process|position, and only those parts vary
        /// between calls; the fixed fields let reads be checked against known values such as Qty 4
        /// and Process2 WELD.
        /// </summary>
        private static object Scan(string key, string loadday, string itemcode, string process, int position) => new
        {
            LdayIcodeProcPosNestnumProcessNum = key, LoadDay = loadday, Itemcode = itemcode, Itemdescription = "Bracket",
            Position = position, Qty = 4, BatchOrIndividual = "I", Nestingno = "N1", Customername = "ACME",
            Process1 = "CUT", Process2 = "WELD", Process = process, ProcessNum = 1, Createdby = "op1",
            Createddate = "2026-12-13T10:15:00"
        };

        /// <summary>
        /// Posted unchanged to both the production and quality CTQ controllers; min1 is the only
        /// measurement that varies, so the details test can tell rows from the two tables apart.
        /// </summary>
        private static object Ctq(string key, string loadday, string itemcode, string process, int position, string min1) => new
        {
            LdayIcodeProcPos = key, LoadDay = loadday, Itemcode = itemcode, Itemdescription = "Bracket", Revisionlevel = "B",
            Customername = "ACME", Drawingprojection = "First angle", Scanneddate = "2026-12-13T11:00:00",
            Inspectorname = "insp1", Dim1 = "Length", Min1 = min1, Max1 = "101", Specifiedmin1 = "99.5", Specifiedmax1 = "100.5",
            Observed1 = "100.1", Status = "Accepted", Position = position, Process = process, Createdby = "insp1"
        };

        /// <summary>
        /// Carries no key, so the server assigns the identity; the sum actions add Receivedqty, not
        /// Totalqty.
        /// </summary>
        private static object Handover(string loadday, string itemcode, string from, int total, int received) => new
        {
            LoadDay = loadday, Itemcode = itemcode, Totalqty = total, Receivedqty = received,
            HandoverProcessFrom = from, HandoverProcessTo = "PAINT", Acceptorname = "acc1", Signeddate = "2026-12-13T12:00:00"
        };

        [Fact]
        public async Task ScannedRecordsAreStoredReadBackAndCounted()
        {
            // Truncation comes first, so the counts below depend only on this test's rows.
            await AppFactory.Sql("TRUNCATE scannedrecords");

            // Five distinct keys: four on D1, three of those on IT1, and two of those three on
            // CUT.
            var stored = await _app.Send(HttpMethod.Post, "/api/ScannedRecords", new[]
            {
                Scan("D1|IT1|CUT|1", "D1", "IT1", "CUT", 1),
                Scan("D1|IT1|CUT|2", "D1", "IT1", "CUT", 2),
                Scan("D1|IT1|WELD|1", "D1", "IT1", "WELD", 1),
                Scan("D1|IT2|CUT|1", "D1", "IT2", "CUT", 1),
                Scan("D2|IT1|CUT|1", "D2", "IT1", "CUT", 1),
            });
            // Send answers with the stored records, so a batch with no clashes comes back whole.
            Assert.Equal(5, stored.Count());
            // A repeat scan clashes with the stored key and is left out of the answer.
            var again = await _app.Send(HttpMethod.Post, "/api/ScannedRecords", new[] { Scan("D1|IT1|CUT|2", "D1", "IT1", "CUT", 2), Scan("D1|IT1|CUT|3", "D1", "IT1", "CUT", 3) });
            // The batch is not rejected for the clash, unlike the CTQ controllers, which fail the
            // whole batch.
            Assert.Equal(new[] { "D1|IT1|CUT|3" }, again.Select(t => (string)t));

            // Six rows now, the five first ones plus position 3; D1 drops the D2 row to leave
            // five, and D1/IT1 also drops the IT2 row to leave four.
            Assert.Equal(6, (await _app.Get("/api/ScannedRecords")).Count());
            Assert.Equal(5, (await _app.Get("/api/ScannedRecords/D1")).Count());
            var item = await _app.Get("/api/ScannedRecords/D1/IT1");
            Assert.Equal(4, item.Count());
            // Response fields come back camel-cased, so LdayIcodeProcPosNestnumProcessNum is read
            // as ldayIcodeProcPosNestnumProcessNum.
            var first = item.Single(t => (string)t["ldayIcodeProcPosNestnumProcessNum"] == "D1|IT1|CUT|1");
            Assert.Equal(4, (int)first["qty"]);
            Assert.Equal("WELD", (string)first["process2"]);
            // The stored date returns as a DateTime; the sortable "s" format compares it without
            // any offset or fraction text.
            Assert.Equal("2026-12-13T10:15:00", ((System.DateTime)first["createddate"]).ToString("s"));

            // Positions 1, 2 and 3 make three CUT scans for D1/IT1, and a process with no scans
            // still answers one element, "0", rather than an empty array.
            Assert.Equal(new[] { "3" }, await Strings("GetCalculateScannedRecordsCount", Query("D1", "IT1", "CUT")));
            Assert.Equal(new[] { "0" }, await Strings("GetCalculateScannedRecordsCount", Query("D1", "IT1", "PAINT")));
            // The keys come back in this order, which here is both insertion order and position
            // order.
            Assert.Equal(new[] { "D1|IT1|CUT|1", "D1|IT1|CUT|2", "D1|IT1|CUT|3" }, await Strings("GetItem", Query("D1", "IT1", "CUT")));
        }

        /// <summary>
        /// Runs once per CTQ controller, each paired with its own count action.
        /// </summary>
        [Theory]
        [InlineData("ScannedCTQRecordsProduction", "GetScanInspectionCountInCTQ")]
        [InlineData("ScannedCTQRecordsQuality", "GetScanInspectionCountInCTQQuality")]
        public async Task CtqScansAreStoredReadBackAndCounted(string controller, string countAction)
        {
            // Both tables are emptied, so neither run sees rows the other run posted.
            await AppFactory.Sql("TRUNCATE scannedctqrecordsproductions, scannedctqrecordsqualities");

            await _app.Send(HttpMethod.Post, "/api/" + controller, new[]
            {
                Ctq("D1|IT1|WELD|1", "D1", "IT1", "WELD", 1, "99"),
                Ctq("D1|IT1|WELD|2", "D1", "IT1", "WELD", 2, "99"),
                Ctq("D1|IT1|GRIND|1", "D1", "IT1", "GRIND", 1, "99"),
                Ctq("D2|IT1|WELD|1", "D2", "IT1", "WELD", 1, "99"),
            });

            // Four rows in all and three on D1; all three D1 rows are IT1, so the item route also
            // gives three, and the process route narrows them to the two WELD positions.
            Assert.Equal(4, (await _app.Get("/api/" + controller)).Count());
            Assert.Equal(3, (await _app.Get("/api/" + controller + "/D1")).Count());
            Assert.Equal(3, (await _app.Get("/api/" + controller + "/D1/IT1")).Count());
            var weld = await _app.Get("/api/" + controller + "/D1/IT1/WELD");
            // Positions are sorted before the comparison because the order of the route's rows is
            // not asserted.
            Assert.Equal(new[] { 1, 2 }, weld.Select(t => (int)t["position"]).OrderBy(p => p));
            // Either row will do here, since both carry the same observed value and inspector.
            Assert.Equal("100.1", (string)weld[0]["observed1"]);
            Assert.Equal("insp1", (string)weld[0]["inspectorname"]);

            // Two WELD scans exist for D1/IT1, and a load day with no rows counts as "0".
            Assert.Equal(new[] { "2" }, await Strings(countAction, Query("D1", "IT1", "WELD")));
            Assert.Equal(new[] { "0" }, await Strings(countAction, Query("D3", "IT1", "WELD")));

            // The batch goes in whole or not at all: a key already stored fails it with 500.
            var response = await _app.Call(HttpMethod.Post, "/api/" + controller, new[] { Ctq("D1|IT1|WELD|3", "D1", "IT1", "WELD", 3, "99"), Ctq("D1|IT1|WELD|1", "D1", "IT1", "WELD", 1, "99") });
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            // The count is still two, so the new position 3 was not kept alongside the rejected
            // duplicate.
            Assert.Equal(new[] { "2" }, await Strings(countAction, Query("D1", "IT1", "WELD")));
        }

        /// <summary>
        /// Reads the details for an item and process across load days, drawing rows from both CTQ
        /// tables.
        /// </summary>
        [Fact]
        public async Task CtqDetailsComeFromBothCtqScanTablesOncePerSet()
        {
            await AppFactory.Sql("TRUNCATE scannedctqrecordsproductions, scannedctqrecordsqualities");
            await _app.Send(HttpMethod.Post, "/api/ScannedCTQRecordsProduction", new[] { Ctq("D1|IT1|WELD|1", "D1", "IT1", "WELD", 1, "99"), Ctq("D2|IT1|WELD|1", "D2", "IT1", "WELD", 1, "99") });
            await _app.Send(HttpMethod.Post, "/api/ScannedCTQRecordsQuality", new[] { Ctq("D1|IT1|WELD|1", "D1", "IT1", "WELD", 1, "98.5"), Ctq("D1|IT1|CUT|1", "D1", "IT1", "CUT", 1, "99") });

            var details = await _app.Get("/api/Miscellaneous/SelectScannedCTQDetails?Itemcode=IT1&Process=WELD");

            // The two production rows differ only in load day and key and come back as one row
            // with 99; the quality WELD row adds 98.5, and the quality CUT row is left out by
            // process.
            Assert.Equal(new[] { "98.5", "99" }, details.Select(t => (string)t["min1"]).OrderBy(m => m));
            // Each returned row keeps the drawing details fixed in the Ctq payload.
            Assert.All(details, d => Assert.Equal("Length", (string)d["dim1"]));
            Assert.All(details, d => Assert.Equal("100.5", (string)d["specifiedmax1"]));
            Assert.All(details, d => Assert.Equal("B", (string)d["revisionlevel"]));
        }

        /// <summary>
        /// Runs once per handover controller, each paired with the action that sums its received
        /// quantities.
        /// </summary>
        [Theory]
        [InlineData("ScannedPhysicalQtyAcceptanceProduction", "GetPhysicalQuantityFromCTQProduction")]
        [InlineData("ScannedPhysicalQtyAcceptanceQuality", "GetCalculateScannedPhysicalQty")]
        public async Task HandoversAreStoredReadBackAndSummed(string controller, string countAction)
        {
            await AppFactory.Sql("TRUNCATE scannedphysicalqtyacceptanceproductions, scannedphysicalqtyacceptancequalities");

            // D1/IT1/WELD has two handovers receiving 6 and 3, so its sum below is 9, not the
            // combined total quantity of 20.
            await _app.Send(HttpMethod.Post, "/api/" + controller, new[]
            {
                Handover("D1", "IT1", "WELD", 10, 6),
                Handover("D1", "IT1", "WELD", 10, 3),
                Handover("D1", "IT1", "CUT", 10, 10),
                Handover("D2", "IT1", "WELD", 10, 7),
            });

            var all = await _app.Get("/api/" + controller);
            Assert.Equal(4, all.Count());
            // Each of the four rows gets its own server-assigned identity.
            Assert.Equal(4, all.Select(t => (int)t["scannedPhysicalQtyAcceptanceIdentity"]).Distinct().Count());
            Assert.Equal(3, (await _app.Get("/api/" + controller + "/D1")).Count());
            var item = await _app.Get("/api/" + controller + "/D1/IT1");
            // The D1/IT1 route returns both WELD handovers and the CUT one, receiving 3, 6 and 10.
            Assert.Equal(new[] { 3, 6, 10 }, item.Select(t => (int)t["receivedqty"]).OrderBy(q => q));
            Assert.All(item, t => Assert.Equal("acc1", (string)t["acceptorname"]));

            Assert.Equal(new[] { "9" }, await Strings(countAction, Query("D1", "IT1", "WELD")));
            // A process with no handovers sums to "0".
            Assert.Equal(new[] { "0" }, await Strings(countAction, Query("D1", "IT1", "PAINT")));
        }

        [Fact]
        public async Task ApprovedCtqQualityCountsAndLoadCheckBatches()
        {
            // The rows go straight into the table, since no controller posts them here.
            await AppFactory.Sql("TRUNCATE tblprogramwisectqcount");
            foreach (var (loadday, process, count, location, batch) in new[]
            {
                ("D1", "WELD", 4, "Accepted", "B1"), ("D1", "WELD", 3, "Rework", "B2"), ("D1", "WELD", 5, "Not Accepted", "B3"),
                ("D1", "WELD", 2, "Missing", "B4"), ("D1", "WELD", 9, (string)null, "B5"), ("D1", "CUT", 7, "Accepted", "B1"),
                ("D2", "WELD", 1, "Accepted", "B1"), ("D2", "WELD", 1, "Accepted", "B1"),
            })
            {
                // Values are passed as arguments for the {0} to {4} placeholders, and one location
                // is a null.
                await AppFactory.Sql("INSERT INTO tblprogramwisectqcount (loadday, itemcode, process, actualcount, actuallocation, loadcheckbatchno) VALUES ({0}, 'IT1', {1}, {2}, {3}, {4})", loadday, process, count, location, batch);
            }

            // The five D1 WELD rows would total 23, but the count is 7, so only some locations are
            // counted; the row with no location, worth 9, is not among them.
            Assert.Equal(new[] { "7" }, await Strings("GetSPRecordsCount", Query("D1", "IT1", "WELD")));
            Assert.Equal(new[] { "0" }, await Strings("GetSPRecordsCount", Query("D3", "IT1", "WELD")));

            var batches = await _app.Get("/api/Miscellaneous/GetSPDistinctLoadcheckNo?Itemcode=IT1&Process=WELD");
            // Distinct load day and batch pairs for IT1 WELD: D1 gives only B1 and B2, leaving out
            // B3, B4 and B5, and the two identical D2 rows give one entry.
            Assert.Equal(new[] { "D1 B1", "D1 B2", "D2 B1" }, batches.Select(t => t["loadday"] + " " + t["loadcheckbatchno"]));
        }

        [Fact]
        public async Task CtqTargetsAgainstTheNestingIndentAndFinalKit()
        {
            await AppFactory.Sql("TRUNCATE tcpn_rmlcsheet_nestingindent, tbl_assemblyproductiondetails");
            // IT1 has a CTQ_Quality row (25 % of 42), which the required count reads whatever
            // process is asked, and a WELD row (20 % of 52), which the production quantity reads;
            // IT3's percentage is NULL.
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent (loadingdday, itemcode, process, approvedpercentage, actualpqty) VALUES ('D1', 'IT1', 'CTQ_Quality', 25, 42), ('D1', 'IT1', 'WELD', 20, 52), ('D1', 'IT2', 'WELD', 20, 52), ('D1', 'IT3', 'CTQ_Quality', NULL, 40)");
            // IT1 WELD has FinalKit rows of 5 and 3 and a Partial row of 50 that is not counted,
            // giving a kit total of 8; IT2's kit total is 40.
            await AppFactory.Sql("INSERT INTO tbl_assemblyproductiondetails (loadingday, itemcode, process, readfrom, finalkit) VALUES ('D1', 'IT1', 'WELD', 5, 'FinalKit'), ('D1', 'IT1', 'WELD', 3, 'FinalKit'), ('D1', 'IT1', 'WELD', 50, 'Partial'), ('D1', 'IT2', 'WELD', 40, 'FinalKit')");

            // 25 % of 42 is 10.5: the required count drops the fraction, whatever the process asked.
            Assert.Equal(new[] { "10" }, await Strings("GetCalculateScannedRequiredCTQPercentageCount", Query("D1", "IT1", "WELD")));
            // A NULL percentage gives a single null element rather than zero.
            Assert.Equal(new string[] { null }, await Strings("GetCalculateScannedRequiredCTQPercentageCount", Query("D1", "IT3", "WELD")));
            // An item with no nesting-indent row gives an empty array.
            Assert.Empty(await Strings("GetCalculateScannedRequiredCTQPercentageCount", Query("D1", "IT9", "WELD")));

            // The smaller of 20 % of 52 (10.4) and the FinalKit total.
            Assert.Equal(new[] { "8.00000" }, await Strings("GetProductionPhysicalQuantity", Query("D1", "IT1", "WELD")));
            // For IT2, 20 % of 52 is 10.4, below its kit total of 40, so the percentage wins and
            // comes back with five decimals.
            Assert.Equal(new[] { "10.40000" }, await Strings("GetProductionPhysicalQuantity", Query("D1", "IT2", "WELD")));
            // No rows at all gives "0" here, unlike the empty array of the required count.
            Assert.Equal(new[] { "0" }, await Strings("GetProductionPhysicalQuantity", Query("D1", "IT9", "WELD")));
        }

        [Fact]
        public async Task TrackReportListsTheLoadDaysItemsWithTheirSize()
        {
            await AppFactory.Sql("TRUNCATE trackreportlists, consolidatedcomponentlists");
            // The D2 row for IT1 must not appear, and the 8 mm size from D2 must not be joined
            // onto the D1 row.
            await AppFactory.Sql("INSERT INTO trackreportlists (itemcode, description, lc1, lc2, finalqty, process1, color1, process2, color2, loadday) VALUES ('IT1', 'Bracket', 1, 'A', 12, 'CUT', 'Green', 'WELD', 'Red', 'D1'), ('IT2', 'Plate', 2, 'B', 5, 'CUT', 'Yellow', NULL, NULL, 'D1'), ('IT1', 'Bracket', 1, 'A', 7, 'CUT', 'Red', NULL, NULL, 'D2')");
            await AppFactory.Sql("INSERT INTO consolidatedcomponentlists (itemcode, size1, loadday) VALUES ('IT1', '6 mm', 'D1'), ('IT1', '8 mm', 'D2')");

            var report = await _app.Get("/api/Miscellaneous/GetSPTrackreport?Loadday=D1");

            // One row per D1 item, in item-code order.
            Assert.Equal(new[] { "IT1", "IT2" }, report.Select(t => (string)t["itemcode"]));
            Assert.Equal("6 mm", (string)report[0]["size1"]);
            Assert.Equal(12, (int)report[0]["finalQty"]);
            Assert.Equal("Red", (string)report[0]["color2"]);
            // IT2 has no component row, yet it is still listed, with a null size.
            Assert.Null((string)report[1]["size1"]);
            Assert.Null((string)report[1]["process2"]);
            Assert.Equal("Yellow", (string)report[1]["color1"]);
        }

        [Theory]
        [InlineData("GetCalculateScannedRecordsCount")]
        [InlineData("GetScanInspectionCountInCTQ")]
        [InlineData("GetSPRecordsCount")]
        public async Task AMissingQueryValueIsAnError(string action)
        {
            // The raw response is needed for its status and body, so the call goes through
            // CreateClient rather than Get.
            var response = await _app.CreateClient().GetAsync("/api/Miscellaneous/" + action + "?Loadday=D1&Itemcode=IT1");
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            // The body is the fixed text alone: nothing of the exception reaches the caller.
            Assert.Equal("Error creating record", await response.Content.ReadAsStringAsync());
        }
    }
}
