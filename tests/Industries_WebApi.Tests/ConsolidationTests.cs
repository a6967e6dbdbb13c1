/*
 * Checks the consolidation endpoints over one small bill of materials: frame A1 is built from
 * bracket S1 and bolt B1, and S1 from plate P1 and rod R1. Each test first calls Masters, which
 * empties the tables and reloads the masters. It then posts PO or dummy lines, calls an endpoint
 * and checks the rows against quantities multiplied down the tree. Every class in the "db"
 * collection shares one database and runs one test at a time, so the truncation at the start of
 * each test is what keeps the tests apart.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Industries_WebApi.Tests
{
    [Collection("db")]
    public class ConsolidationTests
    {
        private readonly AppFactory _app;

        public ConsolidationTests(AppFactory app) => _app = app;

        /// <summary>
        /// Masters through their endpoints; the table master and the given CTQ master (which have
        /// none) through SQL. Frame A1 = 2 x bracket S1 + 4 x bolt B1 (bought out); S1 = 3 x plate
        /// P1 (sheet, 100 x 200) + 1 x rod R1 (length 500).
        /// Scrap 10 % on table 1, 5 % on table 2; the plate's raw material is a 1000 x 2000 sheet.
        /// </summary>
        private async Task Masters()
        {
            // The consolidated tables are emptied too, because a day once consolidated is served
            // from its stored rows, as ASecondRequestForTheSameDayDoesNotConsolidateAgain shows.
            await AppFactory.Sql("TRUNCATE assemblymasters, componentmasters, tablemasters, ctqmasters, ctqmastergivens, pomasters, dummymasters, " +
                "consolidatedreports, ctqchecklists, consolidatedloaddaylists, consolidatedsummaryreports, consolidatedprocesslists, " +
                "consolidatedcomponentlists, consolidatedrmreports, consolidatedstorereporttable1s, consolidatedstorereporttable2s, " +
                "consolidatedboughtoutreports, consolidateddummypoadjusts, sacconsolidatedreports");
            await _app.Send(HttpMethod.Post, "/api/AssemblyMaster", new[]
            {
                new { AssemblyNumber = "A1", AssemblyDescription = "Frame", Itemcode = "S1", ItemcodeDescription = "Bracket", Qty = 2 },
                new { AssemblyNumber = "A1", AssemblyDescription = "Frame", Itemcode = "B1", ItemcodeDescription = "Bolt", Qty = 4 },
                new { AssemblyNumber = "S1", AssemblyDescription = "Bracket", Itemcode = "P1", ItemcodeDescription = "Plate", Qty = 3 },
                new { AssemblyNumber = "S1", AssemblyDescription = "Bracket", Itemcode = "R1", ItemcodeDescription = "Rod", Qty = 1 },
            });
            // RM-PL has a row of its own: its Size2 x Size3, 1000 x 2000, is the sheet that the
            // plate's area is divided by, and the store table shows these sizes. RM-RD has no such
            // row.
            await _app.Send(HttpMethod.Post, "/api/ComponentMaster", new[]
            {
                new { ItemCode = "P1", Description = "Plate", Rmcode = "RM-PL", Rmdescription = "MS plate 10", Size1 = "10", Size2 = "100", Size3 = "200", Remarks = "deburr" },
                new { ItemCode = "R1", Description = "Rod", Rmcode = "RM-RD", Rmdescription = "MS rod 20", Size1 = "20", Size2 = "500", Size3 = (string)null, Remarks = (string)null },
                new { ItemCode = "RM-PL", Description = "MS plate 10", Rmcode = (string)null, Rmdescription = (string)null, Size1 = "10", Size2 = "1000", Size3 = "2000", Remarks = (string)null },
            });
            await _app.Send(HttpMethod.Post, "/api/CTQMaster", new[]
            {
                new { ItemcodeWithProcess = "P1LASER", Itemcode = "P1", Process = "LASER" },
                new { ItemcodeWithProcess = "P1BEND", Itemcode = "P1", Process = "BEND" },
            });
            // Table 1's 10 % applies to the plate and table 2's 5 % to the rod, as the
            // raw-material rows below expect.
            await AppFactory.Sql("INSERT INTO tablemasters (tabletype, scrappercent) VALUES (1, 10), (2, 5)");
            // Gives P1 the level codes 3 and "3.1" and the processes LASER then BEND, which the
            // summary, the process list and the SAC rows report.
            await AppFactory.Sql("INSERT INTO ctqmastergivens (itemcode, levelcode1, levelcode2, process1, process2) VALUES ('P1', 3, '3.1', 'LASER', 'BEND')");
        }

        /// <summary>
        /// Posts one line for assembly A1, keyed by the PO number plus A1, e.g. PO1A1. Every line
        /// shares customer service load day CS1, which the group-list tests query.
        /// </summary>
        private Task Po(string ponumber, string loadday, string status, int qty) =>
            _app.Send(HttpMethod.Post, "/api/POMaster", new[]
            {
                new { PowithItemCode = ponumber + "A1", Ponumber = ponumber, CustomerName = "ACME", Poitemcode = "C-A1", ItemcodeforLoading = "A1",
                      Itemdescription = "Frame", PodeliveryQty = qty, PodeliveryDate = "2026-12-20", CustomerServiceLoadDay = "CS1",
                      PlanningLoadDay = loadday, Status = status },
            });

        /// <summary>
        /// AdjustedinPoloadday1 and AdjustedQty1 put part of a dummy line into a PO load day, which
        /// ConsolidateReportExplodesTheApprovedPoLinesOfTheDay uses.
        /// </summary>
        private Task Dummy(string key, string loadday, string status, int qty, string adjustedIn, int adjustedQty) =>
            _app.Send(HttpMethod.Post, "/api/DummyMaster", new[]
            {
                new { LoaddaywithItemcode = key, ItemcodeforLoading = "A1", Itemdescription = "Frame", DeliveryQty = qty, CustomerServiceLoadDay = "CS1",
                      PlanningLoadDay = loadday, Status = status, AdjustedinPoloadday1 = adjustedIn, AdjustedQty1 = adjustedQty },
            });

        /// <summary>
        /// The report is an array of key/value sections; Single fails the test if a key is missing
        /// or repeated.
        /// </summary>
        private static JArray Section(JToken report, string key) => (JArray)report.Single(s => (string)s["key"] == key)["value"];

        private static string[] Codes(JToken rows, string name) => rows.Select(r => (string)r[name]).ToArray();

        [Fact]
        public async Task LoadDayListsSelectPoLinesByStatusAndLoadDay()
        {
            await Masters();
            await Po("PO1", "LD1", "APPROVED", 5);
            await Po("PO2", "LD2", "OPEN", 1);
            await Po("PO3", null, null, 1);
            await Po("PO4", "LD0", "COMPLETED", 1);
            await Po("PO5", "LD1", "APPROVED", 2);

            // Every line except the COMPLETED PO4 counts as unloaded: the approved lines come
            // first here, and the line with no load day or status comes last.
            Assert.Equal(new[] { "PO1", "PO5", "PO2", "PO3" }, Codes(await _app.Get("/api/Consolidation/UnLoadDayList"), "ponumber"));
            // Not approved means a set status other than APPROVED, so PO3, which has none, is left
            // out, and PO4 on LD0 comes before PO2 on LD2.
            Assert.Equal(new[] { "PO4", "PO2" }, Codes(await _app.Get("/api/Consolidation/UnApprovedList"), "ponumber"));
            Assert.Equal(new[] { "PO1", "PO5" }, Codes(await _app.Get("/api/Consolidation/LoadDayList"), "ponumber"));
            // Gives the distinct load days of the approved CS1 lines, so LD1 appears once although
            // PO1 and PO5 both carry it.
            Assert.Equal(new[] { "LD1" }, (await _app.Get("/api/Consolidation/LoaddayGroupList/CS1")).ToObject<string[]>());
        }

        [Fact]
        public async Task DummyLoadDayListsSelectDummyLinesByStatusAndLoadDay()
        {
            await Masters();
            await Dummy("DL1A1", "DL1", "APPROVED", 2, null, 0);
            await Dummy("DL2A1", "DL2", "OPEN", 2, null, 0);
            await Dummy("DL0A1", "DL0", "COMPLETED", 2, null, 0);

            // The same selection rules as the PO lists, keyed by LoaddaywithItemcode: COMPLETED
            // drops out of the unloaded list and APPROVED out of the unapproved one.
            Assert.Equal(new[] { "DL1A1", "DL2A1" }, Codes(await _app.Get("/api/DummyConsolidation/DummyUnLoadDayList"), "loaddaywithItemcode"));
            Assert.Equal(new[] { "DL0A1", "DL2A1" }, Codes(await _app.Get("/api/DummyConsolidation/DummyUnApprovedList"), "loaddaywithItemcode"));
            Assert.Equal(new[] { "DL1A1" }, Codes(await _app.Get("/api/DummyConsolidation/DummyLoadDayList"), "loaddaywithItemcode"));
            Assert.Equal(new[] { "DL1" }, (await _app.Get("/api/DummyConsolidation/DummyLoaddayGroupList/CS1")).ToObject<string[]>());
        }

        [Fact]
        public async Task ConsolidateReportExplodesTheApprovedPoLinesOfTheDay()
        {
            await Masters();
            await Po("PO1", "LD1", "APPROVED", 5);
            // PO2 shares LD1 but is OPEN, so only PO1's five frames are exploded.
            await Po("PO2", "LD1", "OPEN", 7);
            // The dummy line's own day is DL1; only the one frame adjusted into LD1 feeds the
            // dummy-po-adjust section.
            await Dummy("DL1A1", "DL1", "APPROVED", 2, "LD1", 1);

            var report = await _app.Get("/api/Consolidation/ConsolidateReport/LD1");

            Assert.Equal(new[] { "ctq-checklist", "load-day", "summary", "process-list", "component-list", "raw-materials",
                "store-table-1", "store-table-2", "bought-out-report", "dummy-po-adjust" }, Codes(report, "key"));
            var ctq = Section(report, "ctq-checklist");
            // Every item of the tree appears once, in code order, including A1 and the bought-out
            // B1.
            Assert.Equal(new[] { "A1", "B1", "P1", "R1", "S1" }, Codes(ctq, "itemcode"));
            // ctq[2] is P1, the only item with CTQ master rows, and its two processes come back
            // comma-joined as BEND,LASER.
            Assert.Equal(new[] { "BEND,LASER", "Yes" }, new[] { (string)ctq[2]["ctqmaster"], (string)ctq[2]["ctqflag"] });
            Assert.Equal("No", (string)ctq[0]["ctqflag"]);
            var loadDay = Section(report, "load-day").Single();
            Assert.Equal(new object[] { "ACME", "PO1", "C-A1", 5 }, new object[] { (string)loadDay["customername"], (string)loadDay["ponumber"], (string)loadDay["poitemcode"], (int)loadDay["podeliveryQty"] });
            // 5 frames: 10 brackets, 20 bolts, 30 plates, 10 rods.
            var summary = Section(report, "summary");
            Assert.Equal(new[] { "A1", "B1", "P1", "R1", "S1" }, Codes(summary, "itemcode"));
            // qty is the count per parent, and A1's qty is the PO quantity. finalQty is the
            // product down the path, e.g. for P1: 5 frames x 2 brackets x 3 plates = 30.
            Assert.Equal(new[] { 5, 4, 3, 1, 2 }, summary.Select(r => (int)r["qty"]));
            Assert.Equal(new[] { 5, 20, 30, 10, 10 }, summary.Select(r => (int)r["finalQty"]));
            Assert.Equal(new object[] { 3, "3.1" }, new object[] { (int)summary[2]["lc1"], (string)summary[2]["lc2"] });
            var process = Section(report, "process-list");
            // Only P1 and R1 are listed. P1's processes follow the columns of the given CTQ
            // master, and the unused third one is null.
            Assert.Equal(new[] { "P1", "R1" }, Codes(process, "itemcode"));
            Assert.Equal(new[] { "LASER", "BEND", null }, new[] { (string)process[0]["process1"], (string)process[0]["process2"], (string)process[0]["process3"] });
            var component = Section(report, "component-list");
            Assert.Equal(new object[] { "ACME", "P1", "RM-PL", 30, "deburr" }, new object[] { (string)component[0]["customername"], (string)component[0]["itemcode"], (string)component[0]["rmCode"], (int)component[0]["finalQty"], (string)component[0]["remarks"] });
            // Plate: 100 x 200 = 20000 + 10 % = 22000 a piece, x 30 = 660000 = 0.33 of a 1000 x 2000 sheet.
            // Rod: 500 + 5 % = 525 a piece, x 10 = 5250 mm = 5.25 m.
            var rm = Section(report, "raw-materials");
            Assert.Equal(new[] { "RM-PL", "RM-RD" }, Codes(rm, "rmCode"));
            // The plate is on table 1 with 10 % scrap, and its sheet count divides 660000 by the
            // sheet area, 1000 x 2000 = 2000000.
            Assert.Equal(new decimal[] { 1, 10, 30, 20000, 2000, 22000, 660000, 0.33m }, new[] { "tables", "scrapPercent", "qty", "table1OrTable2", "addPercent", "total", "totalwithQty", "numberOfSheetsOrLengthRequired" }.Select(k => (decimal)rm[0][k]));
            // The rod, on table 2, has the extra inMetres value, 5250 / 1000 = 5.25, which is also
            // its required length.
            Assert.Equal(new decimal[] { 2, 5, 10, 500, 25, 525, 5250, 5.25m, 5.25m }, new[] { "tables", "scrapPercent", "qty", "table1OrTable2", "addPercent", "total", "totalwithQty", "inMetres", "numberOfSheetsOrLengthRequired" }.Select(k => (decimal)rm[1][k]));
            var store1 = Section(report, "store-table-1").Single();
            Assert.Equal(new object[] { "RM-PL", "1000", "2000", 0.33m }, new object[] { (string)store1["rmCode"], (string)store1["size2"], (string)store1["size3"], (decimal)store1["numberOfSheetsRequiredinNumbers"] });
            var store2 = Section(report, "store-table-2").Single();
            Assert.Equal(new object[] { "RM-RD", 5.25m }, new object[] { (string)store2["rmCode"], (decimal)store2["lengthRequiredinMetre"] });
            var boughtOut = Section(report, "bought-out-report").Single();
            // B1 has no component master row and is no assembly, so it is the only bought-out row,
            // with 5 x 4 = 20.
            Assert.Equal(new object[] { "B1", "Bolt", 20 }, new object[] { (string)boughtOut["itemcode"], (string)boughtOut["description"], (int)boughtOut["finalQty"] });
            // One frame of a dummy line was adjusted into LD1: 6 plates and 2 rods of it are covered.
            var adjust = Section(report, "dummy-po-adjust");
            Assert.Equal(new[] { "P1", "R1" }, Codes(adjust, "itemcode"));
            // The balance is the total less the covered part: 30 - 6 = 24 plates and 10 - 2 = 8
            // rods.
            Assert.Equal(new[] { 30, 6, 24 }, new[] { (int)adjust[0]["totalQty"], (int)adjust[0]["dummyPOQty"], (int)adjust[0]["balanceDummyPOQty"] });
            Assert.Equal(new[] { 10, 2, 8 }, new[] { (int)adjust[1]["totalQty"], (int)adjust[1]["dummyPOQty"], (int)adjust[1]["balanceDummyPOQty"] });
        }

        [Fact]
        public async Task ASecondRequestForTheSameDayDoesNotConsolidateAgain()
        {
            await Masters();
            await Po("PO1", "LD1", "APPROVED", 5);
            // The first request consolidates LD1 with PO1 at 5 frames.
            await _app.Get("/api/Consolidation/ConsolidateReport/LD1");
            await _app.Send(HttpMethod.Put, "/api/POMaster/PO1/A1", new { PowithItemCode = "PO1A1", Ponumber = "PO1", ItemcodeforLoading = "A1", PodeliveryQty = 9, PlanningLoadDay = "LD1", Status = "APPROVED" });
            // Confirms that the PO master itself now holds 9.
            Assert.Equal(9, (int)(await _app.Get("/api/Consolidation/LoadDayList")).Single()["podeliveryQty"]);

            var summary = Section(await _app.Get("/api/Consolidation/ConsolidateReport/LD1"), "summary");

            // Still 5, because the second request returns the stored consolidation and does not
            // explode the changed line again.
            Assert.Equal(5, (int)summary.Single(r => (string)r["itemcode"] == "A1")["finalQty"]);
        }

        [Fact]
        public async Task ADayWithoutApprovedLinesGivesEveryKeyWithNoRows()
        {
            await Masters();
            await Po("PO1", "LD1", "OPEN", 5);

            var report = await _app.Get("/api/Consolidation/ConsolidateReport/LD1");

            // All ten section keys come back even when the day has no approved line, each with an
            // empty value.
            Assert.Equal(10, report.Count());
            Assert.All(report, section => Assert.Empty(section["value"]));
        }

        [Fact]
        public async Task DummyConsolidateReportExplodesTheApprovedDummyLinesOfTheDay()
        {
            await Masters();
            await Dummy("DL1A1", "DL1", "APPROVED", 2, null, 0);
            // Same day, but OPEN, so its five frames are left out.
            await Dummy("DL1A1B", "DL1", "OPEN", 5, null, 0);

            var report = await _app.Get("/api/DummyConsolidation/DummyConsolidateReport/DL1");

            // The dummy report has five sections, without the CTQ, summary, process, bought-out
            // and adjust ones.
            Assert.Equal(new[] { "load-day", "component-list", "raw-materials", "store-table-1", "store-table-2" }, Codes(report, "key"));
            var loadDay = Section(report, "load-day").Single();
            Assert.Equal(new object[] { "A1", "Frame", 2 }, new object[] { (string)loadDay["itemcodeforLoading"], (string)loadDay["itemdescription"], (int)loadDay["deliveryQty"] });
            var component = Section(report, "component-list");
            Assert.Equal(new[] { "P1", "R1" }, Codes(component, "itemcode"));
            // 2 frames x 2 x 3 = 12 plates and 2 x 2 x 1 = 4 rods.
            Assert.Equal(new[] { 12, 4 }, component.Select(r => (int)r["finalQty"]));
            // Dummy lines carry no customer, so the component row has none.
            Assert.Null((string)component[0]["customername"]);
            // 22000 x 12 = 264000 mm2 of plate and 525 x 4 = 2100 mm of rod, which the next two
            // checks turn into 264000 / 2000000 = 0.132 sheets and 2.1 m.
            Assert.Equal(new[] { 264000m, 2100m }, Section(report, "raw-materials").Select(r => (decimal)r["totalwithQty"]));
            Assert.Equal(0.132m, (decimal)Section(report, "store-table-1").Single()["numberOfSheetsRequiredinNumbers"]);
            Assert.Equal(2.1m, (decimal)Section(report, "store-table-2").Single()["lengthRequiredinMetre"]);
        }

        [Theory]
        [InlineData("RM-PL", 1, "RM-PL2")]
        [InlineData("RM-XX", 0, "RM-PL")]
        public async Task RMCodeChangeReplacesTheRawMaterialOfAnItemInAConsolidatedDay(string oldCode, int changed, string codeAfter)
        {
            await Masters();
            // Adds a second sheet, 500 x 1000, to switch the plate's raw material to.
            await AppFactory.Sql("INSERT INTO componentmasters (itemcode, description, size1, size2, size3) VALUES ('RM-PL2', 'MS plate 12', '12', '500', '1000')");
            await Po("PO1", "LD1", "APPROVED", 5);
            await _app.Get("/api/Consolidation/ConsolidateReport/LD1");

            // The path gives the load day, the item, the raw-material code to replace, the new
            // code and its description with the space encoded. The null body goes out as the JSON
            // text null.
            var result = await _app.Send(HttpMethod.Put, $"/api/Consolidation/PutConsolidatedRMCodeChange/LD1/P1/{oldCode}/RM-PL2/MS%20plate%2012", null);

            // The response lists the rows changed: one when oldCode is P1's current RM-PL, and
            // none for RM-XX, which leaves the day as it was.
            Assert.Equal(changed, result.Count());
            var report = await _app.Get("/api/Consolidation/ConsolidateReport/LD1");
            // The new code shows in the stored report without the day being consolidated again.
            Assert.Equal(codeAfter, (string)Section(report, "component-list")[0]["rmCode"]);
            var sheets = Section(report, "store-table-1").Single();
            Assert.Equal(codeAfter, (string)sheets["rmCode"]);
            // 660000 mm2 of 500 x 1000 sheets is 1.32 sheets.
            Assert.Equal(changed == 1 ? 1.32m : 0.33m, (decimal)sheets["numberOfSheetsRequiredinNumbers"]);
        }

        [Fact]
        public async Task SACConsolidateReportExplodesOneAssemblyForAQuantity()
        {
            await Masters();

            // No PO line is needed, since the path names the assembly and the quantity, 2.
            var rows = await _app.Get("/api/SACConsolidation/SACConsolidateReport/A1/2");

            // The rows are sorted ordinally, so the check does not depend on their order.
            // Quantities multiply down: B1 4 x 2 = 8 and S1 2 x 2 = 4, then, for the 4 brackets,
            // P1 3 x 4 = 12 and R1 1 x 4 = 4.
            Assert.Equal(new[] { "A1>B1 Frame>Bolt 8", "A1>S1 Frame>Bracket 4", "S1>P1 Bracket>Plate 12", "S1>R1 Bracket>Rod 4" },
                rows.Select(r => $"{r["assemblyNumber"]}>{r["itemcode"]} {r["assemblyDescription"]}>{r["itemcodeDescription"]} {r["qty"]}").OrderBy(s => s, System.StringComparer.Ordinal));
            // P1's level code comes from the given CTQ master, as in the consolidated summary.
            Assert.Equal(3, (int)rows.Single(r => (string)r["itemcode"] == "P1")["lc1"]);
        }
    }
}
