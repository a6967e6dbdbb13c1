/*
 * Exercises the MRP master CRUD endpoints and the MRP consolidation report over HTTP. Request
 * bodies are anonymous objects, sent through AppFactory.Send, whose rows come back with
 * camel-cased property names. Masters seeds a small bill of materials (assembly and component
 * masters through their endpoints, scrap and CTQ masters through SQL). The report tests then post
 * MRP lines and read the eight keyed sections, whose quantities are traced by hand from that seed.
 * The second report test shows that a day, once consolidated, is served from stored rows until
 * those rows are deleted.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Industries_WebApi.Tests
{
    [Collection("db")]
    public class MrpTests
    {
        private readonly AppFactory _app;

        public MrpTests(AppFactory app) => _app = app;

        /// <summary>
        /// Builds one MRP master line: key, loading item, quantity, load day and generation date
        /// vary, and the rest is fixed. Poitemcode and Itemdescription are derived from the loading
        /// item, e.g. "A1" gives "PO-A1" and "A1 desc", which the report test expects back.
        /// </summary>
        private static object Line(string key, string loading, int qty, string loadday, DateTime generated) => new
        {
            ItemcodeWithLoadday = key,
            CustomerName = "Acme",
            CustomerCode = "C1",
            Poitemcode = "PO-" + loading,
            ItemcodeforLoading = loading,
            Itemdescription = loading + " desc",
            RevisionLevel = 2,
            PodeliveryQty = qty,
            MrpgeneratedDate = generated,
            LoadDay = loadday,
            Createdby = "tester",
        };

        /// <summary>DELETE answers plain text ("Success"), which the factory's JSON reader cannot take.</summary>
        private async Task ClearMaster()
        {
            // Uses a raw client because the body is plain text; the status and text are checked
            // directly.
            var response = await _app.CreateClient().DeleteAsync("/api/MRPMaster");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("Success", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task MasterIsInsertedReadUpdatedAndCleared()
        {
            await ClearMaster();
            var day = new DateTime(2026, 3, 4);

            // Two lines for the same day; the response rows are sorted by key before comparing, so
            // their order doesn't matter.
            var inserted = await _app.Send(HttpMethod.Post, "/api/MRPMaster", new[] { Line("A1-5", "A1", 10, "5", day), Line("B1-5", "B1", 3, "5", day) });
            Assert.Equal(new[] { "A1-5", "B1-5" }, inserted.Select(r => (string)r["itemcodeWithLoadday"]).OrderBy(k => k));
            // createddate isn't in the request, so a non-null value shows the insert fills it in.
            Assert.NotNull(inserted[0]["createddate"].Value<DateTime?>());

            var all = await _app.Get("/api/MRPMaster");
            Assert.Equal(2, all.Count());
            var a1 = (await _app.Get("/api/MRPMaster/A1")).Single();
            Assert.Equal(10, (int)a1["podeliveryQty"]);
            Assert.Equal(day, (DateTime)a1["mrpgeneratedDate"]);

            // The body leaves out Createdby, yet the updated row still reads "tester", so an
            // update keeps the creator from the original row.
            var updated = await _app.Send(HttpMethod.Put, "/api/MRPMaster/A1", new { ItemcodeWithLoadday = "A1-5", ItemcodeforLoading = "A1", PodeliveryQty = 12, LoadDay = "5", Modifiedby = "editor" });
            Assert.Equal(12, (int)updated.Single()["podeliveryQty"]);
            Assert.Equal("tester", (string)updated.Single()["createdby"]);
            var listUpdated = await _app.Send(HttpMethod.Put, "/api/MRPMaster", new[] { new { ItemcodeWithLoadday = "B1-5", ItemcodeforLoading = "B1", PodeliveryQty = 7, LoadDay = "5" } });
            Assert.Equal(7, (int)listUpdated.Single()["podeliveryQty"]);
            // The list comes back A1 first, showing both the single PUT (12) and the list PUT (7)
            // took effect.
            Assert.Equal(new[] { 12, 7 }, (await _app.Get("/api/MRPMaster")).Select(r => (int)r["podeliveryQty"]));

            await ClearMaster();
            Assert.Empty(await _app.Get("/api/MRPMaster"));
        }

        [Theory]
        [InlineData("A1", "B1", HttpStatusCode.BadRequest)]
        [InlineData("Z9", "Z9", HttpStatusCode.NotFound)]
        public async Task PutOfAnotherOrUnknownItemcodeIsRefused(string route, string body, HttpStatusCode status)
        {
            await ClearMaster();
            await _app.Send(HttpMethod.Post, "/api/MRPMaster", new[] { Line("A1-5", "A1", 10, "5", DateTime.Today) });
            // The request is built by hand so a refused PUT can be read as a status code; the body
            // carries only ItemcodeforLoading.
            var response = await _app.CreateClient().PutAsync("/api/MRPMaster/" + route,
                new StringContent(new JObject { ["ItemcodeforLoading"] = body }.ToString(), System.Text.Encoding.UTF8, "application/json"));
            Assert.Equal(status, response.StatusCode);
        }

        /// <summary>
        /// Masters through their endpoints, the table master and the given CTQ master (no endpoints)
        /// through SQL. Frame M1 = 2 x sub-frame S2 + 3 x bolt B2 (bought out); S2 = 4 x plate P2
        /// (sheet, 50 x 100) + 2 x rod R2 (length 250). Scrap 10 % on table 1, 4 % on table 2; the
        /// plate's raw material is a 500 x 1000 sheet.
        /// </summary>
        private async Task Masters()
        {
            // Empties every master and consolidated table so the report sees only this seed and no
            // earlier day's consolidation.
            await AppFactory.Sql("TRUNCATE assemblymasters, componentmasters, tablemasters, ctqmasters, ctqmastergivens, mrpmasters, " +
                "mrpconsolidatedreports, mrpconsolidatedloaddaylists, mrpconsolidatedsummaryreports, mrpconsolidatedprocesslists, " +
                "mrpconsolidatedcomponentlists, mrpconsolidatedrmreports, mrpconsolidatedstorereporttable1s, mrpconsolidatedstorereporttable2s, " +
                "mrpconsolidatedboughtoutreports");
            await _app.Send(HttpMethod.Post, "/api/AssemblyMaster", new[]
            {
                new { AssemblyNumber = "M1", AssemblyDescription = "Frame", Itemcode = "S2", ItemcodeDescription = "Sub-frame", Qty = 2 },
                new { AssemblyNumber = "M1", AssemblyDescription = "Frame", Itemcode = "B2", ItemcodeDescription = "Bolt", Qty = 3 },
                new { AssemblyNumber = "S2", AssemblyDescription = "Sub-frame", Itemcode = "P2", ItemcodeDescription = "Plate", Qty = 4 },
                new { AssemblyNumber = "S2", AssemblyDescription = "Sub-frame", Itemcode = "R2", ItemcodeDescription = "Rod", Qty = 2 },
            });
            await _app.Send(HttpMethod.Post, "/api/ComponentMaster", new[]
            {
                new { ItemCode = "P2", Description = "Plate", Rmcode = "RM-P2", Rmdescription = "MS plate 6", Size1 = "6", Size2 = "50", Size3 = "100", Remarks = "deburr" },
                new { ItemCode = "R2", Description = "Rod", Rmcode = "RM-R2", Rmdescription = "MS rod 12", Size1 = "12", Size2 = "250", Size3 = (string)null, Remarks = (string)null },
                new { ItemCode = "RM-P2", Description = "MS plate 6", Rmcode = (string)null, Rmdescription = (string)null, Size1 = "6", Size2 = "500", Size3 = "1000", Remarks = (string)null },
            });
            // Table 1 carries 10 % scrap and table 2 carries 4 %; the report uses them as
            // scrapPercent for the plate and the rod.
            await AppFactory.Sql("INSERT INTO tablemasters (tabletype, scrappercent) VALUES (1, 10), (2, 4)");
            // The plate's level codes and processes come back as lc1/lc2 in the summary and as
            // process1/process2 in the process list.
            await AppFactory.Sql("INSERT INTO ctqmastergivens (itemcode, levelcode1, levelcode2, process1, process2) VALUES ('P2', 2, '2.1', 'LASER', 'BEND')");
        }

        /// <summary>
        /// The report is an array of {key, value} pairs; Single throws if a key is missing or
        /// appears twice.
        /// </summary>
        private static JArray Section(JToken report, string key) => (JArray)report.Single(s => (string)s["key"] == key)["value"];

        private static string[] Codes(JToken rows, string name) => rows.Select(r => (string)r[name]).ToArray();

        [Fact]
        public async Task MrpReportExplodesTheMrpLinesOfTheDay()
        {
            await Masters();
            await _app.Send(HttpMethod.Post, "/api/MRPMaster", new[]
            {
                Line("M1-MD1", "M1", 3, "MD1", new DateTime(2026, 3, 4)),
                Line("M1-MD2", "M1", 8, "MD2", new DateTime(2026, 3, 20)),
                Line("M1-MD3", "M1", 1, "MD3", new DateTime(2026, 4, 1)),
            });
            // Month 3 of 2026 holds MD1 (4 March) and MD2 (20 March); MD3, generated on 1 April,
            // is not listed.
            Assert.Equal(new[] { "MD1", "MD2" }, (await _app.Get("/api/MRPConsolidation/LoadDayList/3/2026")).ToObject<string[]>());

            var report = await _app.Get("/api/MRPConsolidation/MRPConsolidateReport/MD1");

            Assert.Equal(new[] { "load-day", "summary", "process-list", "component-list", "raw-materials", "store-table-1",
                "store-table-2", "bought-out-report" }, Codes(report, "key"));
            var loadDay = Section(report, "load-day").Single();
            Assert.Equal(new object[] { "PO-M1", "M1 desc", 3 }, new object[] { (string)loadDay["poitemcode"], (string)loadDay["itemdescription"], (int)loadDay["podeliveryQty"] });
            // 3 frames: 6 sub-frames, 9 bolts, 24 plates, 12 rods.
            var summary = Section(report, "summary");
            Assert.Equal(new[] { "B2", "M1", "P2", "R2", "S2" }, Codes(summary, "itemcode"));
            // qty is the per-parent quantity and finalQty multiplies it down the tree. M1 = 3 (the
            // delivery quantity), S2 = 2 x 3 = 6, B2 = 3 x 3 = 9, P2 = 4 x 6 = 24, R2 = 2 x 6 =
            // 12.
            Assert.Equal(new[] { 3, 3, 4, 2, 2 }, summary.Select(r => (int)r["qty"]));
            Assert.Equal(new[] { 9, 3, 24, 12, 6 }, summary.Select(r => (int)r["finalQty"]));
            Assert.Equal(new object[] { "Plate", 2, "2.1" }, new object[] { (string)summary[2]["description"], (int)summary[2]["lc1"], (string)summary[2]["lc2"] });
            var process = Section(report, "process-list");
            // Only P2 and R2 are listed; R2 has no CTQ row, and P2's third process is empty.
            Assert.Equal(new[] { "P2", "R2" }, Codes(process, "itemcode"));
            Assert.Equal(new[] { "LASER", "BEND", null }, new[] { (string)process[0]["process1"], (string)process[0]["process2"], (string)process[0]["process3"] });
            var component = Section(report, "component-list");
            Assert.Equal(new[] { "P2", "R2" }, Codes(component, "itemcode"));
            // The plate's row carries its raw material code, width 50, 24 pieces and the remark.
            // Customer name is null even though the MRP line names Acme.
            Assert.Equal(new object[] { "RM-P2", "50", 24, "deburr", null }, new object[] { (string)component[0]["rmCode"], (string)component[0]["size2"], (int)component[0]["finalQty"], (string)component[0]["remarks"], (string)component[0]["customername"] });
            // Plate: 50 x 100 = 5000 + 10 % = 5500 a piece, x 24 = 132000 = 0.264 of a 500 x 1000 sheet.
            // Rod: 250 + 4 % = 260 a piece, x 12 = 3120 mm = 3.12 m.
            var rm = Section(report, "raw-materials");
            Assert.Equal(new[] { "RM-P2", "RM-R2" }, Codes(rm, "rmCode"));
            Assert.Equal(new[] { "P2", "R2" }, Codes(rm, "itemcode"));
            // The plate uses table 1: 5000 plus addPercent (10 % of 5000 = 500) gives 5500, then x
            // 24 = 132000 and / (500 x 1000) = 0.264 sheets.
            Assert.Equal(new decimal[] { 1, 10, 24, 5000, 500, 5500, 132000, 0.264m }, new[] { "tables", "scrapPercent", "qty", "table1OrTable2", "addPercent", "total", "totalwithQty", "numberOfSheetsOrLengthRequired" }.Select(k => (decimal)rm[0][k]));
            // The rod uses table 2: 250 plus addPercent (4 % of 250 = 10) gives 260, then x 12 =
            // 3120 mm, reported as 3.12 both in metres and as the required length.
            Assert.Equal(new decimal[] { 2, 4, 12, 250, 10, 260, 3120, 3.12m, 3.12m }, new[] { "tables", "scrapPercent", "qty", "table1OrTable2", "addPercent", "total", "totalwithQty", "inMetres", "numberOfSheetsOrLengthRequired" }.Select(k => (decimal)rm[1][k]));
            var store1 = Section(report, "store-table-1").Single();
            // The sheet's sizes come from the RM-P2 component row, not from the plate.
            Assert.Equal(new object[] { "RM-P2", "500", "1000", 0.264m }, new object[] { (string)store1["rmCode"], (string)store1["size2"], (string)store1["size3"], (decimal)store1["numberOfSheetsRequiredinNumbers"] });
            var store2 = Section(report, "store-table-2").Single();
            Assert.Equal(new object[] { "RM-R2", 3.12m }, new object[] { (string)store2["rmCode"], (decimal)store2["lengthRequiredinMetre"] });
            var boughtOut = Section(report, "bought-out-report").Single();
            // B2 has no component master row and no children of its own; it is reported as bought
            // out with 3 x 3 = 9.
            Assert.Equal(new object[] { "B2", "Bolt", 9 }, new object[] { (string)boughtOut["itemcode"], (string)boughtOut["description"], (int)boughtOut["finalQty"] });
        }

        [Fact]
        public async Task SecondRequestForTheDayDoesNotConsolidateAgain()
        {
            await Masters();
            await _app.Send(HttpMethod.Post, "/api/MRPMaster", new[] { Line("M1-MD1", "M1", 3, "MD1", new DateTime(2026, 3, 4)) });
            await _app.Get("/api/MRPConsolidation/MRPConsolidateReport/MD1");
            // Raises the line's delivery quantity from 3 to 10 after MD1 has already been
            // consolidated.
            await _app.Send(HttpMethod.Put, "/api/MRPMaster/M1", new { ItemcodeWithLoadday = "M1-MD1", ItemcodeforLoading = "M1", Poitemcode = "PO-M1", PodeliveryQty = 10, LoadDay = "MD1" });

            var again = await _app.Get("/api/MRPConsolidation/MRPConsolidateReport/MD1");
            // Still 3, and 24 below (3 x 2 x 4): the second request reads the stored consolidation
            // and ignores the change.
            Assert.Equal(3, (int)Section(again, "load-day").Single()["podeliveryQty"]);
            Assert.Equal(24, (int)Section(again, "component-list")[0]["finalQty"]);

            // Only once the day's consolidated rows are gone does a request consolidate it anew.
            await AppFactory.Sql("DELETE FROM mrpconsolidatedreports WHERE loadday = 'MD1'");
            var anew = await _app.Get("/api/MRPConsolidation/MRPConsolidateReport/MD1");
            Assert.Equal(10, (int)Section(anew, "load-day").Single()["podeliveryQty"]);
            // Consolidated anew from the updated line: 10 frames x 2 sub-frames x 4 plates = 80.
            Assert.Equal(80, (int)Section(anew, "component-list")[0]["finalQty"]);
        }
    }
}
