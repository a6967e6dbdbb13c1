/*
 * Integration tests that seed a database through raw SQL and API posts, then call the nesting,
 * label, list and item-code endpoints and check the JSON they return. Tests in the "db" collection
 * share one database through the AppFactory fixture, so each test first truncates the tables it
 * reads with Clear. Consolidate builds a whole load day: assembly and component masters, CTQ
 * processes, an approved PO or dummy row, then the consolidation call whose totals later show up
 * as finalQty or qty. Indent, SapDetail and Masters add the nesting-indent, SAP-detail and
 * nesting-master rows that the list and print endpoints join on, and NestingDay combines them into
 * one shared scenario.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Industries_WebApi.Tests
{
    /// <summary>The nesting lists, the nesting labels and the item-code matches (the nesting, label and list pieces of MiscellaneousController).</summary>
    [Collection("db")]
    public class NestingTests
    {
        /// <summary>
        /// Fixture shared by the "db" collection; instance calls go over HTTP, while the static
        /// AppFactory.Sql runs SQL straight against the database.
        /// </summary>
        private readonly AppFactory _app;

        public NestingTests(AppFactory app) => _app = app;

        /// <summary>
        /// Truncates every named table in one statement; the table names go into the SQL text
        /// directly rather than as parameters.
        /// </summary>
        private static Task Clear(params string[] tables) => AppFactory.Sql("TRUNCATE " + string.Join(", ", tables));

        /// <summary>
        /// Turns a JSON array of strings into a string array, e.g. ["N1","N2"] gives { "N1", "N2"
        /// }; a JSON null element becomes a null string.
        /// </summary>
        private static string[] Strings(JToken list) => list.Select(x => (string)x).ToArray();

        /// <summary>
        /// Takes one property from each object of a JSON array; an object without that property
        /// yields null for it.
        /// </summary>
        private static string[] Field(JToken list, string name) => list.Select(x => (string)x[name]).ToArray();

        /// <summary>
        /// Consolidates a load day (or a dummy load day) through the API: one approved line of
        /// frames F, each made of the given components, whose processes the given CTQ master holds.
        /// </summary>
        private async Task Consolidate(string loadday, bool dummy, int frames, params (string Item, int Qty, string Process1, string Process2)[] parts)
        {
            // Clears the master, PO, dummy and consolidation tables so that only the parts given
            // here feed the consolidation; leftover rows would add to the totals.
            await Clear("assemblymasters", "componentmasters", "ctqmastergivens", "pomasters", "dummymasters", "consolidatedreports", "consolidatedcomponentlists", "consolidatedprocesslists", "consolidatedrmreports");
            // Every part becomes a component of the single assembly "F", with Qty meaning pieces
            // per frame.
            await _app.Send(HttpMethod.Post, "/api/AssemblyMaster", parts.Select(p => new { AssemblyNumber = "F", AssemblyDescription = "Frame", Itemcode = p.Item, ItemcodeDescription = "Part " + p.Item, Qty = p.Qty }));
            // Every component gets raw material RM-A of size 10.
            await _app.Send(HttpMethod.Post, "/api/ComponentMaster", parts.Select(p => new { ItemCode = p.Item, Description = "Part " + p.Item, Rmcode = "RM-A", Size1 = "10" }));
            foreach (var p in parts)
            {
                // One CTQ row per part; these processes come back later, e.g. "Laser" as process1
                // on P-1's labels, and some tests pass nulls here.
                await AppFactory.Sql("INSERT INTO ctqmastergivens (itemcode, process1, process2) VALUES ({0}, {1}, {2})", p.Item, p.Process1, p.Process2);
            }
            // The dummy path goes through DummyMaster and DummyConsolidation, the real path
            // through POMaster and Consolidation; both rows are APPROVED and use frames as the
            // delivery quantity.
            if (dummy)
            {
                // The key is the load day plus "F", e.g. "DLD1F".
                await _app.Send(HttpMethod.Post, "/api/DummyMaster", new[] { new { LoaddaywithItemcode = loadday + "F", ItemcodeforLoading = "F", DeliveryQty = frames, PlanningLoadDay = loadday, Status = "APPROVED" } });
                // This GET runs the dummy consolidation; its response is not checked.
                await _app.Get("/api/DummyConsolidation/DummyConsolidateReport/" + loadday);
            }
            else
            {
                // With PodeliveryQty = frames, consolidation multiplies out the per-frame
                // quantity, e.g. 5 frames x 6 of P-1 gives 30.
                await _app.Send(HttpMethod.Post, "/api/POMaster", new[] { new { PowithItemCode = "PO-" + loadday, Ponumber = "PO-" + loadday, ItemcodeforLoading = "F", PodeliveryQty = frames, PlanningLoadDay = loadday, Status = "APPROVED" } });
                await _app.Get("/api/Consolidation/ConsolidateReport/" + loadday);
            }
        }

        /// <summary>
        /// The name and short form posted here reach the labels as customername and shortForm.
        /// </summary>
        private Task Customer(string code, string name, string shortForm) =>
            _app.Send(HttpMethod.Post, "/api/CustomerMaster", new[] { new { NewCustomerCode = code, CustomerCode = code, CustomerName = name, ShortForm = shortForm } });

        /// <summary>
        /// Takes the table name as a parameter so that one helper fills both the real and the dummy
        /// SAP-detail tables. Only loadingdate is set, not loadingdday; rmSize goes into
        /// recptitemcode and rmCode into recptuomcode.
        /// </summary>
        private static async Task SapDetail(string table, string loadingDate, string rmSize, string rmCode, string itemcode)
        {
            await AppFactory.Sql("INSERT INTO " + table + " (loadingdate, recptitemcode, recptuomcode, itemcode) VALUES ({0}, {1}, {2}, {3})", loadingDate, rmSize, rmCode, itemcode);
        }

        private static async Task Indent(string loadday, string nestingNumber, string itemcode, int printNum, string customerCode)
        {
            // Writes the load day to both loadingday and loadingdday and the nesting number to
            // both nestingnumber and nestnum. Image paths are built with SQL || concatenation,
            // e.g. item P-1 gives '/img/pattern-P-1.png'. The fixed values (RM-MS, '42.5', 120.5)
            // are the ones the print-list test asserts.
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent (loadingday, loadingdday, nestingnumber, nestnum, itemcode, printnum, customercode, rmsize, rmcode, pattern, nesting, stampimage, itemcategory, areaper, cuttingpatternwidth, cuttingpatternlegth, category, dou, tagtagcode)"
                + " VALUES ({0}, {0}, {1}, {1}, {2}, {3}, {4}, '10MM', 'RM-MS', '/img/pattern-' || {2} || '.png', '/img/nesting-' || {1} || '.png', '/img/stamp.png', 'Bracket', '42.5', 120.5, 80.25, 'Laser', '2026-12-01', 'TAG-' || {2})",
                loadday, nestingNumber, itemcode, printNum, customerCode);
        }

        /// <summary>
        /// Builds one nesting-master row keyed by item plus nesting number, e.g. "P-1N1".
        /// EndPosition = start + nestingQty x processQty - 1, so start 5, nestingQty 3, processQty
        /// 2 gives 10. If any of the three is null, EndPosition is null through lifted int?
        /// arithmetic.
        /// </summary>
        private static object Nesting(string loadday, string nestingNumber, string itemcode, string batchOrIndividual, int? qty, int? nestingQty, int? processQty, int? startPosition) =>
            new { ItemcodewithNestingnum = itemcode + nestingNumber, PlanningLoadDay = loadday, Itemcode = itemcode, Itemdescription = "Desc " + itemcode, Qty = qty, BatchOrIndividual = batchOrIndividual,
                  Nestingnumber = nestingNumber, Nestingno = "NO-" + nestingNumber, NestingQty = nestingQty, ProcessQty = processQty, StartPosition = startPosition, EndPosition = startPosition + nestingQty * processQty - 1, Printflag = 0 };

        /// <summary>
        /// Posts every given row as one JSON array in a single call.
        /// </summary>
        private Task Masters(params object[] rows) => _app.Send(HttpMethod.Post, "/api/NestingMaster/PostNestingMaster", rows);

        /// <summary>
        /// Load day LD12: nesting N1 prints P-2 (batch), P-1 (individual) and the ignored P-3;
        /// nesting N2 prints P-4. 5 frames of 6 x P-1 consolidate to 30 of P-1.
        /// </summary>
        private async Task NestingDay()
        {
            // Clears the indent, ignore, nesting-master and customer tables before the day is
            // rebuilt.
            await Clear("tcpn_rmlcsheet_nestingindent", "tcpn_rmlcsheet_nestingindent_ignore_item", "nestingmasters", "customermasters");
            // Only P-1 is consolidated (5 x 6 = 30), so P-2 has no consolidated total.
            await Consolidate("LD12", false, 5, ("P-1", 6, "Laser", "Bend"));
            await Customer("C1", "Acme Rail", "ACR");
            // P-2 gets print number 1 and P-1 gets 2; the print lists return P-2 first, which
            // follows these numbers rather than item-code order.
            await Indent("LD12", "N1", "P-2", 1, "C1");
            await Indent("LD12", "N1", "P-1", 2, "C1");
            await Indent("LD12", "N1", "P-3", 3, "C1");
            await Indent("LD12", "N2", "P-4", 4, "C1");
            // P-3 is ignored only under N1, so it gets no labels even though it has indent and
            // master rows.
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent_ignore_item (ignore_item_code, loadingdday, nestnum) VALUES ('P-3', 'LD12', 'N1')");
            // P-1 is individual with qty 10, 3 x 2 pieces from position 5 to 10, giving labels
            // 5/10 to 10/10. P-2 is batch with qty 20, nestingQty 4 and processQty 3, giving three
            // "4B-20" labels.
            await Masters(Nesting("LD12", "N1", "P-1", "I", 10, 3, 2, 5), Nesting("LD12", "N1", "P-2", "B", 20, 4, 3, 1),
                Nesting("LD12", "N1", "P-3", "I", 5, 1, 1, 1), Nesting("LD12", "N2", "P-4", "I", 4, 2, 1, 3));
        }

        [Fact]
        public async Task LoadDaySizeAndCodeListsComeFromTheSapDetails()
        {
            await Clear("tcpn_rmlcsheet_sap_details");
            // LD12 holds sizes 10MM (twice) and 6MM, with codes RM-A and RM-B under 10MM; LD13
            // appears only in the load-day list.
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_sap_details (loadingdday, loadingdate, recptitemcode, recptuomcode, itemcode) VALUES"
                + " ('LD12', 'LD12', '10MM', 'RM-A', 'P-1'), ('LD12', 'LD12', '10MM', 'RM-B', 'P-2'), ('LD12', 'LD12', '6MM', 'RM-A', 'P-3'), ('LD13', 'LD13', '8MM', 'RM-C', 'P-4')");

            // Duplicate load days collapse to one entry each.
            Assert.Equal(new[] { "LD12", "LD13" }, Strings(await _app.Get("/Nesting/GetPlanningLoadDay")));
            // The order "10MM" before "6MM" is string order, since '1' sorts before '6'.
            Assert.Equal(new[] { "10MM", "6MM" }, Strings(await _app.Get("/api/Miscellaneous/SelectLoadingdayList?Paramday=LD12")));
            // POST with no body; the filters travel in the query string. P-3's 6MM row is left out
            // by the size filter.
            Assert.Equal(new[] { "RM-A", "RM-B" }, Strings(await _app.Send(HttpMethod.Post, "/api/getRMCodeList?Paramday=LD12&RMSize=10MM", null)));
        }

        [Fact]
        public async Task ItemListsGiveTheFinalQtyAndLeaveIndentedItemsOutForUpdate()
        {
            await Clear("tcpn_rmlcsheet_sap_details", "tcpn_rmlcsheet_nestingindent");
            // 3 frames of 10 x P-1 and 4 x P-2; P-3 is not consolidated.
            await Consolidate("LD12", false, 3, ("P-1", 10, null, null), ("P-2", 4, null, null));
            // The SAP rows go in out of order, yet the list comes back sorted by item code.
            foreach (var item in new[] { "P-2", "P-1", "P-3" })
            {
                await SapDetail("tcpn_rmlcsheet_sap_details", "LD12", "10MM", "RM-A", item);
            }
            // P-9 sits under RM-B, so the RM-A filter leaves it out.
            await SapDetail("tcpn_rmlcsheet_sap_details", "LD12", "10MM", "RM-B", "P-9");
            // P-2 already has an indent: it stays in the insert list but drops out of the update
            // list.
            await Indent("LD12", "N1", "P-2", 1, null);

            var forInsert = await _app.Get("/api/miscellaneous/GetAllNestingItemCodes?Paramday=LD12&RMSize=10MM&RMCode=RM-A");
            Assert.Equal(new[] { "P-1", "P-2", "P-3" }, Field(forInsert, "itemcode"));
            // finalQty comes from consolidation: 3 x 10 = 30 and 3 x 4 = 12; P-3 was never
            // consolidated, so it gets null.
            Assert.Equal(new int?[] { 30, 12, null }, forInsert.Select(x => (int?)x["finalQty"]).ToArray());

            var forUpdate = await _app.Get("/Nesting/GetNestingItemCodeListToUpdate?Paramday=LD12&RMSize=10MM&RMCode=RM-A");
            Assert.Equal(new[] { "P-1", "P-3" }, Field(forUpdate, "itemcode"));
        }

        [Fact]
        public async Task DummyListsReadTheDummyDetailsAndTheRealIndent()
        {
            await Clear("tcpn_rmlcsheet_sap_details_dummy", "tcpn_rmlcsheet_nestingindent");
            // Seven dummy frames of one D-2 each consolidate to 7.
            await Consolidate("DLD1", true, 7, ("D-2", 1, null, null));
            // D-1 and D-2 share RM-D at 12MM; D-3 under RM-E and D-4 on DLD2 test the code and day
            // filters.
            await SapDetail("tcpn_rmlcsheet_sap_details_dummy", "DLD1", "12MM", "RM-D", "D-1");
            await SapDetail("tcpn_rmlcsheet_sap_details_dummy", "DLD1", "12MM", "RM-D", "D-2");
            await SapDetail("tcpn_rmlcsheet_sap_details_dummy", "DLD1", "12MM", "RM-E", "D-3");
            await SapDetail("tcpn_rmlcsheet_sap_details_dummy", "DLD2", "4MM", "RM-F", "D-4");
            // An entry in the real indent table for D-1 is enough to remove it from the dummy
            // update list, leaving only D-2.
            await Indent("DLD1", "N1", "D-1", 1, null);

            Assert.Equal(new[] { "12MM" }, Strings(await _app.Get("/GetDummyNestingRMSizeList?Paramday=DLD1")));
            Assert.Equal(new[] { "RM-D", "RM-E" }, Strings(await _app.Get("/GetDummyNestingRMCodeList?Paramday=DLD1&RMSize=12MM")));
            var items = await _app.Get("/api/Miscellaneous/GetDummyNestingItemCodeListForUpdate?Paramday=DLD1&RMSize=12MM&RMCode=RM-D");
            Assert.Equal("D-2", (string)items.Single()["itemcode"]);
            Assert.Equal(7, (int)items.Single()["finalQty"]);
        }

        [Fact]
        public async Task NestingNumbersAndTheItemOrderListOfADay()
        {
            await NestingDay();
            // P-4 is now ignored under N2 as well, so the item list keeps only P-1 and P-2.
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent_ignore_item (ignore_item_code, loadingdday, nestnum) VALUES ('P-4', 'LD12', 'N2')");

            // N2 is still listed even though its only item is ignored.
            Assert.Equal(new[] { "N1", "N2" }, Strings(await _app.Get("/Nesting/GetNestingNum?Loadday=LD12")));
            var items = await _app.Get("/Nesting/GetItemcodeOrderDetailsList?Loadday=LD12");
            Assert.Equal(new[] { "P-1", "P-2" }, Field(items, "itemcode"));
            // qty here is the consolidated 30 of P-1, not the master's 10; P-2 was never
            // consolidated, so its qty is null.
            Assert.Equal(new int?[] { 30, null }, items.Select(x => (int?)x["qty"]).ToArray());
        }

        [Fact]
        public async Task PrintListGivesTheNestingDataWithImageUrlsOnTheTagHost()
        {
            await NestingDay();

            var list = await _app.Get("/Nesting/GetNestingPrintList?LoadDay=LD12&NestingNum=N1");

            // P-3 is ignored under N1 and P-4 belongs to N2, so only two rows come back.
            Assert.Equal(new[] { "P-2", "P-1" }, Field(list, "itemcode"));
            var row = list[1];
            // In this list qty is the nesting master's 10, not the consolidated 30.
            Assert.Equal(10, (int)row["qty"]);
            Assert.Equal("42.5", (string)row["areaPer"]);
            Assert.Equal(120.5m, (decimal)row["cuttingPatternWidth"]);
            // mtrialCode carries the indent's rmcode.
            Assert.Equal("RM-MS", (string)row["mtrialCode"]);
            // The stored relative image paths come back prefixed with the host string asserted
            // here.
            Assert.Equal("http://127.0.0.1:5000/img/stamp.png", (string)row["stampImageurl"]);
            Assert.Equal("http://127.0.0.1:5000/img/pattern-P-1.png", (string)row["patternImage"]);
            Assert.Equal("http://127.0.0.1:5000/img/nesting-N1.png", (string)row["nestingImage"]);
            // productionnumber carries the nesting number.
            Assert.Equal("N1", (string)row["productionnumber"]);
            Assert.Equal("TAG-P-1", (string)row["tagtagcode"]);
        }

        [Fact]
        public async Task PrintDetailsGiveOneLabelPerPieceOrPerBatchProcess()
        {
            await NestingDay();

            var labels = await _app.Send(HttpMethod.Post, "/api/getNestingPrintDetails?LoadDay=LD12&NestingNum=N1", null);

            // P-2 (batch, ProcessQty 3) prints first, then P-1 (individual, 2 x 3 pieces from 5);
            // the ignored P-3 and the other nesting's P-4 give none.
            Assert.Equal(new[] { "4B-20", "4B-20", "4B-20", "5/10", "6/10", "7/10", "8/10", "9/10", "10/10" }, Field(labels, "qtyStr"));
            // Batch labels count processNum 1..ProcessQty; each individual piece label has
            // processNum 1.
            Assert.Equal(new[] { 1, 2, 3, 1, 1, 1, 1, 1, 1 }, labels.Select(x => (int)x["processNum"]).ToArray());
            // Customer C1 from the indent rows resolves to its name on every label.
            Assert.All(labels, x => Assert.Equal("Acme Rail", (string)x["customername"]));
            // labels[3] is the first P-1 label; process1 comes from the CTQ row seeded in
            // Consolidate.
            Assert.Equal("Laser", (string)labels[3]["process1"]);
            Assert.Equal("NO-N1", (string)labels[3]["nestingno"]);
            // base64Str is a data URL: the prefix is cut off and the rest is decoded to PNG bytes.
            var png = Convert.FromBase64String(((string)labels[0]["base64Str"]).Substring("data:image/png;base64,".Length));
            using var bitmap = new Bitmap(new MemoryStream(png));
            // The assertion constrains only the image width modulo 20.
            Assert.Equal(0, bitmap.Width % 20);
        }

        /// <summary>
        /// Qty is 7 in every case. "I" with 0 x 4 from 1 ends at 0 and gives one "0/7"; "I" with a
        /// null processQty gives no labels; "B" with a null processQty still gives one "2B-7".
        /// Lowercase "i" with 2 x 2 gives two batch labels, so it is not read as "I".
        /// </summary>
        [Theory]
        [InlineData("I", 0, 4, 1, new[] { "0/7" })]
        [InlineData("I", 2, null, 1, new string[0])]
        [InlineData("B", 2, null, 1, new[] { "2B-7" })]
        [InlineData("i", 2, 2, 3, new[] { "2B-7", "2B-7" })]
        public async Task PrintDetailsBranchesOnTheQuantities(string batchOrIndividual, int nestingQty, int? processQty, int start, string[] qtyStrs)
        {
            await Clear("tcpn_rmlcsheet_nestingindent", "tcpn_rmlcsheet_nestingindent_ignore_item", "nestingmasters");
            await Indent("LD20", "N9", "Q-1", 1, null);
            await Masters(Nesting("LD20", "N9", "Q-1", batchOrIndividual, 7, nestingQty, processQty, start));

            var labels = await _app.Send(HttpMethod.Post, "/api/getNestingPrintDetails?LoadDay=LD20&NestingNum=N9", null);

            Assert.Equal(qtyStrs, Field(labels, "qtyStr"));
        }

        [Fact]
        public async Task ReprintGivesTheOneLabelOfThePrintNumber()
        {
            await NestingDay();

            // Print number 2 is P-1's indent row, so the reprint is the first P-1 piece label,
            // 5/10.
            var labels = await _app.Get("/api/Miscellaneous/SelectNestingRePrintDetails?LoadDay=LD12&Itemcode=P-1&Printnum=2");

            var label = labels.Single();
            Assert.Equal("5/10", (string)label["qtyStr"]);
            // shortForm comes from customer C1.
            Assert.Equal("ACR", (string)label["shortForm"]);
            // Print number 1 belongs to P-2, so asking for P-1 with it returns nothing.
            Assert.Empty(await _app.Get("/api/Miscellaneous/SelectNestingRePrintDetails?LoadDay=LD12&Itemcode=P-1&Printnum=1"));
        }

        [Fact]
        public async Task OtherThanLaserListsLoadedItemsWithoutIndent()
        {
            await Clear("tcpn_rmlcsheet_sap_details_loading", "tcpn_rmlcsheet_nestingindent", "customermasters", "individualbatches");
            // Two frames give A-1 2 x 3 = 6 and A-2 2 x 1 = 2.
            await Consolidate("LD30", false, 2, ("A-1", 3, "Weld", "Paint"), ("A-2", 1, "Saw", null));
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_sap_details_loading (itemcode, loadingdday, customercode, location, brandname) VALUES"
                + " ('A-1', 'LD30', 'C2', 'Bay 3', 'Brandx'), ('A-2', 'LD30', 'C2', 'Bay 4', 'Brandy'), ('A-3', 'LD31', 'C2', 'Bay 5', 'Brandz')");
            await Customer("C2", "Bolt Works", "BW");
            // The individual/batch table marks A-1 as batch, which stages reports as
            // batchOrIndividual "B".
            await _app.Send(HttpMethod.Post, "/api/IndividualBatch", new[] { new { Partnumber = "A-1", IorB = "B" } });
            // Indenting A-2 removes it from both lists, so each returns the single row for A-1.
            await Indent("LD30", "N1", "A-2", 1, null);

            var stages = (await _app.Get("/api/Stages?Loadday=LD30")).Single();
            Assert.Equal(("LD30", "A-1", "Part A-1", 6, "B", "Bolt Works", "Weld", "Paint"),
                ((string)stages["loadDay"], (string)stages["itemcode"], (string)stages["itemdescription"], (int)stages["qty"], (string)stages["batchOrIndividual"], (string)stages["customername"], (string)stages["process1"], (string)stages["process2"]));
            var other = (await _app.Get("/api/Miscellaneous/SelectOtherthanLaserList?Loadday=LD30")).Single();
            // shortForm comes from the customer master; location and brand come from A-1's loading
            // row.
            Assert.Equal(("LD30", "BW", "Bay 3", "Brandx"), ((string)other["planningLoadDay"], (string)other["shortForm"], (string)other["location"], (string)other["brandName"]));
        }

        [Fact]
        public async Task NonLaserLabelsNumberEachPieceOrOneBatch()
        {
            // These rows go straight into the request without database seeding; the endpoints
            // format labels only from the posted fields.
            var rows = new[]
            {
                new { LoadDay = "LD30", Itemcode = "A-1", Qty = 3, BatchOrIndividual = "I", customername = "Bolt Works", Process1 = "Weld" },
                new { LoadDay = "LD30", Itemcode = "A-2", Qty = 5, BatchOrIndividual = "B", customername = "Bolt Works", Process1 = "Paint" },
            };

            var printed = await _app.Send(HttpMethod.Post, "/api/Miscellaneous/printNonLaserList", rows);
            // Individual qty 3 gives one label per piece (1/3, 2/3, 3/3); batch qty 5 gives the
            // single label "5B-5".
            Assert.Equal(new[] { "1/3", "2/3", "3/3", "5B-5" }, Field(printed, "qtyStr"));
            Assert.All(printed, x => Assert.StartsWith("data:image/png;base64,", (string)x["base64Str"]));

            var generated = await _app.Send(HttpMethod.Post, "/api/Miscellaneous/GenerateNestingPrint", rows);
            Assert.Equal(new[] { "1/3", "2/3", "3/3", "5B-5" }, Field(generated, "qtyStr"));
            // The posted LoadDay comes back as planningLoadDay.
            Assert.Equal("LD30", (string)generated[3]["planningLoadDay"]);
        }

        [Fact]
        public async Task NestingPrintDetailsWithoutBatchOrIndividualFails()
        {
            await Clear("tcpn_rmlcsheet_nestingindent", "nestingmasters");
            await Indent("LD21", "N1", "Q-2", 1, null);
            // A null BatchOrIndividual gives a row that neither the batch nor the individual
            // branch accepts.
            await Masters(Nesting("LD21", "N1", "Q-2", null, 2, 1, 1, 1));

            // Uses a plain client so the status code can be read directly.
            var response = await _app.CreateClient().PostAsync("/api/getNestingPrintDetails?LoadDay=LD21&NestingNum=N1", null);

            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        }

        [Fact]
        public async Task CustomerAndItemCodeMatches()
        {
            await Clear("assemblyorder", "repeatassmbattfacility", "customer");
            // AB-200 appears twice but is listed once; the "AB" filter leaves XY-100 out.
            await AppFactory.Sql("INSERT INTO assemblyorder (itemcode) VALUES ('AB-100'), ('AB-200'), ('AB-200'), ('XY-100')");
            // Acme's repeat items are AB-100, RP-1 and RP-2; AB-100 also has an assembly order, so
            // the file-master list gives only RP-1 and RP-2.
            await AppFactory.Sql("INSERT INTO repeatassmbattfacility (itemcode, custname) VALUES ('AB-100', 'Acme'), ('RP-1', 'Acme'), ('RP-2', 'Acme'), ('RP-3', 'Other')");
            // Bolt Works does not match "Acme", so the filter drops it.
            await AppFactory.Sql("INSERT INTO customer (cust_name) VALUES ('Acme Rail'), ('Acme Steel'), ('Bolt Works')");

            Assert.Equal(new[] { "AB-100", "AB-200" }, Strings(await _app.Get("/GetLoadingPOItemcodeList?poitemcode=AB")));
            Assert.Equal(new[] { "AB-100", "AB-200" }, Strings(await _app.Get("/GetLoadingPOItemcodeListforItemcodeView?poitemcode=AB")));
            Assert.Equal(new[] { "RP-1", "RP-2" }, Strings(await _app.Get("/api/miscellaneous/AllCustomerFromFileMaster?CustName=Acme")));
            Assert.Equal(new[] { "Acme Rail", "Acme Steel" }, Strings(await _app.Get("/GetFilterCustomerName?CustName=Acme")));
        }

        [Fact]
        public async Task MissingItemCodesOfTheAssemblyAndComponentMasters()
        {
            await Clear("titemcodedetails", "rcv_assembly_item_acc_dtls", "rcv_component_mst_eqpt_dtls");
            // sno holds the item code and s_no the serial that the two master-detail tables
            // reference.
            await AppFactory.Sql("INSERT INTO titemcodedetails (sno, s_no) VALUES ('IT-1', 'S1'), ('IT-2', 'S2'), ('IT-3', 'S3')");
            // S1 is inserted twice into the assembly table, which must not change the counts.
            await AppFactory.Sql("INSERT INTO rcv_assembly_item_acc_dtls (iaccno) VALUES ('S1'), ('S1')");
            await AppFactory.Sql("INSERT INTO rcv_component_mst_eqpt_dtls (icmpeqptno) VALUES ('S2'), ('S3')");

            var counts = (await _app.Get("/api/miscellaneous/GetMissingItemcodeinAssemblyMaster")).Single();
            // IT-2 and IT-3 have no assembly rows (2 missing); only IT-1 has no component row (1
            // missing).
            Assert.Equal((2, 1), ((int)counts["missingItemcodeinAssemblyMaster"], (int)counts["missingItemcodeinComponentMaster"]));
            // The result is sorted here, so the endpoint's own order is not tested.
            Assert.Equal(new[] { "IT-2", "IT-3" }, Field(await _app.Get("/api/miscellaneous/GetMissingItemcodeinAssemblyMasterList"), "itemcode").OrderBy(x => x));
            Assert.Equal(new[] { "IT-1" }, Field(await _app.Get("/api/miscellaneous/GetMissingItemcodeinComponentMasterList"), "itemcode"));
        }
    }
}
