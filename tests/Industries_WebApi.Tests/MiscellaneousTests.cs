/*
 * Checks the Miscellaneous GET endpoints against a real database. Each test truncates the tables
 * it reads, seeds rows with raw SQL through AppFactory.Sql, then calls routes under Url through
 * the shared AppFactory and compares the JSON with values traced by hand from the seed. Both
 * classes in this document share the "db" collection, so xUnit runs them one after another instead
 * of in parallel, which keeps one test's TRUNCATE from wiping another's rows. Strings, V and
 * Sorted reduce the returned JSON arrays to strings or single properties so the assertions stay
 * short.
 */
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Industries_WebApi.Tests
{
    /// <summary>
    /// The given T-SQL of MiscellaneousController.cs, run by the stand-in on the other systems'
    /// tables (rows inserted here with plain SQL).
    /// </summary>
    [Collection("db")]
    public class MiscellaneousTests
    {
        /// <summary>
        /// Every call appends the action name and its route segments to this prefix, e.g.
        /// "MatchItemcodeList/AB".
        /// </summary>
        private const string Url = "/api/Miscellaneous/";
        /// <summary>
        /// Shared fixture from the "db" collection; it serves the HTTP calls and its static Sql
        /// seeds the tables.
        /// </summary>
        private readonly AppFactory _app;

        public MiscellaneousTests(AppFactory app) => _app = app;

        /// <summary>
        /// Casts each element of the returned array to string, so numeric results are compared as
        /// their text (e.g. "10"). Order is kept as returned, which is why callers that don't care
        /// about order sort the result themselves.
        /// </summary>
        private async Task<string[]> Strings(string url) => (await _app.Get(Url + url)).Select(t => (string)t).ToArray();

        /// <summary>A property of a returned row (the JSON names are camel-cased).</summary>
        private static JToken V(JToken row, string name) => ((JObject)row).GetValue(name, System.StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Pulls one property from every row and sorts it, so the assertion doesn't depend on the
        /// order the query returns rows in.
        /// </summary>
        private static string[] Sorted(JToken rows, string name) => rows.Select(r => (string)V(r, name)).OrderBy(s => s).ToArray();

        [Fact]
        public async Task MissingItemcodes_CountAndListTheItemsAbsentFromEachMaster()
        {
            // Truncates every table the endpoints read, so rows left by earlier tests can't change
            // the counts.
            await AppFactory.Sql("TRUNCATE titemcodedetails, rcv_assembly_item_acc_dtls, rcv_component_mst_eqpt_dtls");
            await AppFactory.Sql("INSERT INTO titemcodedetails (sno, s_no) VALUES ('IA', 'IA'), ('IB', 'IB'), ('IC', 'IC')");
            // IA goes in twice: a duplicate still marks IA as present, and it must not turn into a
            // second missing row.
            await AppFactory.Sql("INSERT INTO rcv_assembly_item_acc_dtls (iaccno) VALUES ('IA'), ('IA')");
            await AppFactory.Sql("INSERT INTO rcv_component_mst_eqpt_dtls (icmpeqptno) VALUES ('IA'), ('IB')");

            var counts = await _app.Get(Url + "MissingItemcode");
            // One row per item code in titemcodedetails. Summing the per-row values gives 2 (IB
            // and IC lack an assembly row) and 1 (only IC lacks a component row).
            Assert.Equal(3, counts.Count());
            Assert.Equal(2, counts.Sum(r => (int)V(r, "MissingItemcodeinAssemblyMaster")));
            Assert.Equal(1, counts.Sum(r => (int)V(r, "MissingItemcodeinComponentMaster")));
            Assert.Equal(new[] { "IB", "IC" }, Sorted(await _app.Get(Url + "MissingItemcodeinAssemblyMaster"), "Itemcode"));
            Assert.Equal(new[] { "IC" }, Sorted(await _app.Get(Url + "MissingItemcodeinComponentMaster"), "Itemcode"));
        }

        [Fact]
        public async Task CustomerAndItemcodeLists()
        {
            await AppFactory.Sql("TRUNCATE customer, assemblyorder, repeatassmbattfacility");
            await AppFactory.Sql("INSERT INTO customer (cust_name) VALUES ('Acme'), ('Acme'), ('Bolt Co')");
            await AppFactory.Sql("INSERT INTO assemblyorder (itemcode) VALUES ('AB200'), ('AB100'), ('AB100'), ('CD100')");
            // AB100 is Acme's but already has an assembly order, and EF3 belongs to Bolt Co, so
            // Acme's list is EF1 and EF2. EF2 goes in before EF1, so the unsorted assertion below
            // also checks the endpoint's own ordering.
            await AppFactory.Sql("INSERT INTO repeatassmbattfacility (itemcode, custname) VALUES ('AB100', 'Acme'), ('EF2', 'Acme'), ('EF1', 'Acme'), ('EF3', 'Bolt Co')");

            // 'Acme' appears twice in the customer table but once in the list.
            Assert.Equal(new[] { "Acme", "Bolt Co" }, (await Strings("CustomerList")).OrderBy(s => s));
            // A prefix match, in item code order.
            Assert.Equal(new[] { "AB100", "AB200" }, await Strings("MatchItemcodeList/AB"));
            // The customer's items that have no assembly order yet.
            Assert.Equal(new[] { "EF1", "EF2" }, await Strings("MatchItemcodeListForCust/Acme"));
        }

        [Fact]
        public async Task NestingLists_FollowTheLoadingSheetAndLeaveOutIndentedItems()
        {
            await AppFactory.Sql("TRUNCATE tcpn_rmlcsheet_sap_details, tcpn_rmlcsheet_sap_details_loading, tcpn_rmlcsheet_nestingindent, tcpn_rmlcsheet_nestingindent_ignore_item");
            // Day D1 has items on sizes S1 (raw material codes R1, R2) and S2 (R3); I5 sits alone
            // on D2 so every D1 filter must leave it out.
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_sap_details (itemcode, recptitemcode, recptuomcode, loadingdate, loadingdday) VALUES " +
                "('I2', 'S1', 'R1', 'D1', 'D1'), ('I1', 'S1', 'R1', 'D1', 'D1'), ('I3', 'S1', 'R2', 'D1', 'D1'), ('I4', 'S2', 'R3', 'D1', 'D1'), ('I5', 'S9', 'R9', 'D2', 'D2')");
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent (itemcode, loadingday, loadingdday, nestingnumber) VALUES " +
                "('I1', 'D1', 'D1', 'N1'), ('I3', 'D1', 'D1', 'N1'), ('I4', 'D1', 'D1', 'N2'), ('I5', 'D2', 'D2', 'N7')");
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent_ignore_item (ignore_item_code, loadingdday, nestnum) VALUES ('I3', 'D1', 'N1')");
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_sap_details_loading (itemcode, loadingdday) VALUES ('I1', 'D1'), ('L7', 'D1'), ('L8', 'D1')");

            Assert.Equal(new[] { "D1", "D2" }, (await Strings("NestingLoadday")).OrderBy(s => s));
            Assert.Equal(new[] { "S1", "S2" }, (await Strings("NestingRMSizeList/D1")).OrderBy(s => s));
            Assert.Equal(new[] { "R1", "R2" }, (await Strings("NestingRMCodeList/D1/S1")).OrderBy(s => s));
            // I2 is inserted before I1, so this ordered result shows the endpoint sorts. I3 (code
            // R2) and I4 (size S2) drop out on the other filters.
            Assert.Equal(new[] { "I1", "I2" }, (await _app.Get(Url + "NestingItemCodeListForInsert/D1/S1/R1")).Select(r => (string)V(r, "Itemcode")));
            // I1 already has a nesting indent on D1.
            Assert.Equal(new[] { "I2" }, (await _app.Get(Url + "NestingItemCodeListForUpdate/D1/S1/R1")).Select(r => (string)V(r, "Itemcode")));
            // N7 is an indent number on D2, so only D1's N1 and N2 are listed, each once although
            // N1 has two rows.
            Assert.Equal(new[] { "N1", "N2" }, (await Strings("NestingNumberList/D1")).OrderBy(s => s));
            // I3 is on the day's ignore list.
            Assert.Equal(new[] { "I1", "I4" }, (await _app.Get(Url + "NestingItemcodeList/D1")).Select(r => (string)V(r, "Itemcode")));
            // The loading items without an indent on that day.
            Assert.Equal(new[] { "L7", "L8" }, Sorted(await _app.Get(Url + "OtherthanLaserList/D1"), "Itemcode"));
            // The loading table has no D2 rows, so nothing is listed even though I5 has an indent
            // on D2.
            Assert.Empty(await _app.Get(Url + "OtherthanLaserList/D2"));
        }

        [Fact]
        public async Task DummyNestingLists_ReadTheDummySheetAndTheRealIndents()
        {
            await AppFactory.Sql("TRUNCATE tcpn_rmlcsheet_sap_details_dummy, tcpn_rmlcsheet_nestingindent");
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_sap_details_dummy (itemcode, recptitemcode, recptuomcode, loadingdate) VALUES " +
                "('Y2', 'T1', 'Q1', 'D5'), ('Y1', 'T1', 'Q1', 'D5'), ('Y3', 'T1', 'Q2', 'D5'), ('Y4', 'T2', 'Q3', 'D5'), ('Y5', 'T9', 'Q9', 'D6')");
            // Y2's indent is on D5 but Y1's is on D6, so only Y2 counts as already indented for
            // day D5.
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent (itemcode, loadingday) VALUES ('Y2', 'D5'), ('Y1', 'D6')");

            Assert.Equal(new[] { "T1", "T2" }, (await Strings("DummyNestingRMSizeList/D5")).OrderBy(s => s));
            Assert.Equal(new[] { "Q1", "Q2" }, (await Strings("DummyNestingRMCodeList/D5/T1")).OrderBy(s => s));
            Assert.Equal(new[] { "Y1", "Y2" }, (await _app.Get(Url + "DummyNestingItemCodeListForInsert/D5/T1/Q1")).Select(r => (string)V(r, "Itemcode")));
            // Y1 remains because its only indent is on another day; Y2 is left out.
            Assert.Equal(new[] { "Y1" }, (await _app.Get(Url + "DummyNestingItemCodeListForUpdate/D5/T1/Q1")).Select(r => (string)V(r, "Itemcode")));
        }

        [Fact]
        public async Task NestingPrintAndReprintDetails()
        {
            await AppFactory.Sql("TRUNCATE tcpn_rmlcsheet_nestingindent, tcpn_rmlcsheet_nestingindent_ignore_item");
            // Four indent rows: P1 (PrintNum 2, NULL heat batch) and P2 (PrintNum 1) on N1, P3 on
            // N1 but put on the ignore list below, and P4 on N2. This lets the print query show
            // filtering, ordering and NULL handling at once.
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent (customercode, loadingday, loadingdday, nestingnumber, nestnum, itemcode, pattern, rmsize, rmcode, nesting, heat_batch, printnum, startdt) VALUES " +
                "('C1', '2024-01-05', '2024-01-05 07:30', 'N1', 'N1', 'P1', 'PT1', '10', 'RM1', 'NS1', NULL, 2, '2024-01-05 08:00'), " +
                "('C1', '2024-01-05', '2024-01-05 07:30', 'N1', 'N1', 'P2', 'PT2', '12', 'RM2', 'NS1', 'H7', 1, '2024-01-05 09:00'), " +
                "('C1', '2024-01-05', '2024-01-05 07:30', 'N1', 'N1', 'P3', 'PT3', '12', 'RM2', 'NS1', 'H8', 3, NULL), " +
                "('C1', '2024-01-05', '2024-01-05 07:30', 'N2', 'N2', 'P4', 'PT4', '12', 'RM2', 'NS2', 'H9', 4, NULL)");
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent_ignore_item (ignore_item_code, loadingdday, nestnum) VALUES ('P3', '2024-01-05', 'N1')");

            var print = await _app.Get(Url + "NestingPrintDetails/2024-01-05/N1");
            // PrintNum order; the ignored item is left out; a NULL heat batch reads as ''.
            Assert.Equal(new[] { "P2", "P1" }, print.Select(r => (string)V(r, "Itemcode")));
            // After the PrintNum ordering, index 1 is P1, the row with the NULL heat batch.
            var p1 = print[1];
            Assert.Equal("", (string)V(p1, "Heat_batch"));
            // The day comes back as midnight even though loadingdday was seeded with 07:30.
            Assert.Equal("2024-01-05T00:00:00", ((System.DateTime)V(p1, "LoadingDDay")).ToString("s"));
            Assert.Equal("N1", (string)V(p1, "Nestingno"));
            Assert.Equal("RM1", (string)V(p1, "MtrialCode"));
            Assert.Equal("C1", (string)V(p1, "CustomerCode"));
            Assert.Equal("PT1", (string)V(p1, "Pattern"));
            Assert.Equal(2, (int)V(p1, "PrintNum"));

            // Reprint takes the full '2024-01-05 07:30' value, the item and a number. P2, whose
            // printnum is 1, matches the first request; the second, with 2, finds nothing.
            var reprint = Assert.Single(await _app.Get(Url + "NestingRePrintDetails/2024-01-05 07:30/P2/1"));
            Assert.Equal("H7", (string)V(reprint, "Heat_batch"));
            Assert.Equal("12", (string)V(reprint, "RMSize"));
            Assert.Empty(await _app.Get(Url + "NestingRePrintDetails/2024-01-05 07:30/P2/2"));
        }

        [Fact]
        public async Task ScannedCTQDetails_CountsDistinctCTQs()
        {
            await AppFactory.Sql("TRUNCATE assemblyctq");
            // IT1 has three WELD rows but only two distinct CTQ ids (Q1 twice, Q2); the PAINT row
            // is filtered out by process.
            await AppFactory.Sql("INSERT INTO assemblyctq (ctqid, itemcode, process) VALUES ('Q1', 'IT1', 'WELD'), ('Q1', 'IT1', 'WELD'), ('Q2', 'IT1', 'WELD'), ('Q3', 'IT1', 'PAINT')");
            Assert.Equal(2, (int)V(Assert.Single(await _app.Get(Url + "ScannedCTQDetails/IT1/WELD")), "Apay"));
        }

        [Theory]
        [InlineData("IT1", "1305")] // several rows: the variable keeps the last one's ReadFrom
        [InlineData("IT9", "0")] // no production row: the declared variable keeps 0
        public async Task ScannedRecordsCount_IsTheProductionReadFromOrZero(string itemcode, string expected)
        {
            await AppFactory.Sql("TRUNCATE tbl_assemblyproductiondetails");
            // The three IT1 WELD rows are 1301, 1309 and 1305. The expected 1305 is neither the
            // first nor the largest, so the case pins down which row's value is kept. The PAINT
            // row never matches the WELD route.
            await AppFactory.Sql("INSERT INTO tbl_assemblyproductiondetails (loadingday, itemcode, process, readfrom) VALUES ('D1', 'IT1', 'WELD', 1301), ('D1', 'IT1', 'WELD', 1309), ('D1', 'IT1', 'WELD', 1305), ('D1', 'IT1', 'PAINT', 9)");
            Assert.Equal(new[] { expected }, await Strings($"ScannedRecordsCount/D1/{itemcode}/WELD"));
        }

        [Fact]
        public async Task ScannedRequiredCTQPercentageCount_IsThePercentageOfTheQuantity()
        {
            await AppFactory.Sql("TRUNCATE tcpn_rmlcsheet_nestingindent");
            // Only CTQ_Quality rows are used, whatever the route's process segment (here ANY). IT1
            // gives 25 % of 40 = 10, and its CTQ_Production row (50 % of 40 = 20) is ignored.
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent (loadingdday, itemcode, process, approvedpercentage, actualpqty) VALUES " +
                "('D1', 'IT1', 'CTQ_Quality', 25, 40), ('D1', 'IT2', 'CTQ_Quality', 20, 52), ('D1', 'IT1', 'CTQ_Production', 50, 40)");
            Assert.Equal(new[] { "10" }, await Strings("ScannedRequiredCTQPercentageCount/D1/IT1/ANY"));
            // 10.4: the int cast drops the fraction.
            Assert.Equal(new[] { "10" }, await Strings("ScannedRequiredCTQPercentageCount/D1/IT2/ANY"));
        }

        [Theory]
        [InlineData(8, 20, new[] { "8", "10" })]
        [InlineData(10, 20, new[] { "10" })] // UNION keeps one of two equal rows
        [InlineData(8, null, new[] { "8", "0" })] // no CTQ_Production indent: the target stays 0
        public async Task ScannedCTQProductionRecordsCount_IsTheFinalKitCountAndThePercentageTarget(int finalKit, int? percentage, string[] expected)
        {
            await AppFactory.Sql("TRUNCATE tcpn_rmlcsheet_nestingindent, tbl_assemblyproductiondetails");
            if (percentage != null)
            {
                // With actualpqty 50, a 20 % approval gives a target of 10. It matches the
                // FinalKit value in the second case, so UNION collapses the two rows into one.
                await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent (loadingdday, itemcode, process, approvedpercentage, actualpqty) VALUES ('D1', 'IT1', 'CTQ_Production', {0}, 50)", percentage);
            }
            // Only the row marked 'FinalKit' supplies the first value; the 'Partial' row's 99
            // never shows up in the result.
            await AppFactory.Sql("INSERT INTO tbl_assemblyproductiondetails (loadingday, itemcode, process, readfrom, finalkit) VALUES ('D1', 'IT1', 'WELD', {0}, 'FinalKit'), ('D1', 'IT1', 'WELD', 99, 'Partial')", finalKit);
            Assert.Equal(expected, await Strings("ScannedCTQProductionRecordsCount/D1/IT1/WELD"));
        }

        [Theory]
        [InlineData(13.2, "178.46400")] // the percentage target is the smaller
        [InlineData(250.0, "2603.00000")] // the FinalKit total is the smaller
        [InlineData(null, "2603.00000")] // no indent row: MIN ignores the NULL target
        public async Task ScannedCTQProductionResult_IsTheSmallerOfTargetAndFinalKitTotal(double? percentage, string expected)
        {
            await AppFactory.Sql("TRUNCATE tcpn_rmlcsheet_nestingindent, tbl_assemblyproductiondetails");
            if (percentage != null)
            {
                // InlineData can't hold decimal constants, so the percentage arrives as a double
                // and is converted here. 13.2 % of 1352 = 178.464 and 250 % of 1352 = 3380.
                await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent (loadingdday, itemcode, process, approvedpercentage, actualpqty) VALUES ('D1', 'IT1', 'WELD', {0}, 1352)", (decimal)percentage);
            }
            // The FinalKit total is 1301 + 1302 = 2603; the 'Partial' 99 is left out. The result
            // is the smaller of that and the percentage target, printed with five decimals.
            await AppFactory.Sql("INSERT INTO tbl_assemblyproductiondetails (loadingday, itemcode, process, readfrom, finalkit) VALUES ('D1', 'IT1', 'WELD', 1301, 'FinalKit'), ('D1', 'IT1', 'WELD', 1302, 'FinalKit'), ('D1', 'IT1', 'WELD', 99, 'Partial')");
            Assert.Equal(new[] { expected }, await Strings("ScannedCTQProductionResult/D1/IT1/WELD"));
        }

        [Fact]
        public async Task ScannedQualityCounts_SumTheAcceptedLocationsOrGiveZero()
        {
            await AppFactory.Sql("TRUNCATE tblprogramwisectqcount");
            // IT1's five rows hold 5, 6, 3, 2 and 4, and the expected total of 11 comes from the
            // locations the query accepts. The IT2 row's 9 must not be added in.
            await AppFactory.Sql("INSERT INTO tblprogramwisectqcount (loadday, itemcode, process, actualcount, actuallocation) VALUES " +
                "('D1', 'IT1', 'CTQ_Quality', 5, 'Accepted'), ('D1', 'IT1', 'CTQ_Quality', 6, 'Rework'), ('D1', 'IT1', 'CTQ_Quality', 3, 'Not Accepted'), " +
                "('D1', 'IT1', 'CTQ_Quality', 2, 'Missing'), ('D1', 'IT1', 'CTQ_Quality', 4, NULL), ('D1', 'IT2', 'CTQ_Quality', 9, 'Accepted')");
            Assert.Equal(new[] { "11" }, await Strings("ScannedCTQQualityRecordsCount/D1/IT1/CTQ_Quality"));
            Assert.Equal(new[] { "11" }, await Strings("ScannedApprovedCTQQualityRecordsCount/D1/IT1/CTQ_Quality"));
            // ISNULL turns the sum over no rows into 0.
            Assert.Equal(new[] { "0" }, await Strings("ScannedCTQQualityRecordsCount/D1/IT3/CTQ_Quality"));
        }

        [Theory]
        [InlineData(0, "12")] // IF arm: the accepted physical quantities
        [InlineData(3, "21")] // ELSE arm: the accepted reads times the issue's nesting indent
        [InlineData(null, "0")] // no issue row: ELSE arm, and ISNULL gives 0
        public async Task ScannedPhysicalQtyAcceptanceCountFromCTQProduction_TakesTheArmOfTheIssue(int? nestingIndent, string expected)
        {
            await AppFactory.Sql("TRUNCATE s_tmyctqproductionassemblyissue, tmyctqproductionlog_physicalqtyaccepted, rejected_itemcode_details");
            if (nestingIndent != null)
            {
                // The issue row's nestingindent chooses the branch: 0 takes the IF arm, anything
                // else, or no row at all, takes the ELSE arm.
                await AppFactory.Sql("INSERT INTO s_tmyctqproductionassemblyissue (groupidmain, itemcode, nestingindent) VALUES ('D1', 'IT1', {0})", nestingIndent);
            }
            // IF arm: the CTQ_Production reads 5 + 7 = 12; the CTQ_Quality 50 is excluded by
            // process.
            await AppFactory.Sql("INSERT INTO tmyctqproductionlog_physicalqtyaccepted (loadday, itemcode, process, readfrom) VALUES ('D1', 'IT1', 'CTQ_Production', 5), ('D1', 'IT1', 'CTQ_Production', 7), ('D1', 'IT1', 'CTQ_Quality', 50)");
            // ELSE arm: the accepted reads 4 + 3 = 7 times a nesting indent of 3 = 21. The
            // rejected 8 never counts.
            await AppFactory.Sql("INSERT INTO rejected_itemcode_details (loadday, itemcode, process, read, actuallocation) VALUES ('D1', 'IT1', 'CTQ_Production', 4, 'Accepted'), ('D1', 'IT1', 'CTQ_Production', 3, 'Accepted'), ('D1', 'IT1', 'CTQ_Production', 8, 'Rejected')");
            Assert.Equal(new[] { expected }, await Strings("ScannedPhysicalQtyAcceptanceCountFromCTQProduction/D1/IT1/CTQ_Production"));
        }

        [Fact]
        public async Task ScannedPhysicalQtyAcceptanceCountFromCTQQuality_ScalesTheAcceptedQualityReads()
        {
            await AppFactory.Sql("TRUNCATE s_tmyctqproductionassemblyissue, rejected_itemcode_details");
            await AppFactory.Sql("INSERT INTO s_tmyctqproductionassemblyissue (groupidmain, itemcode, nestingindent) VALUES ('D1', 'IT1', 2)");
            // The accepted reads 4 + 5 = 9, times the issue's nesting indent of 2 = 18; the
            // rejected 6 is ignored.
            await AppFactory.Sql("INSERT INTO rejected_itemcode_details (loadday, itemcode, process, read, actuallocation) VALUES ('D1', 'IT1', 'CTQ_Quality', 4, 'Accepted'), ('D1', 'IT1', 'CTQ_Quality', 5, 'Accepted'), ('D1', 'IT1', 'CTQ_Quality', 6, 'Rejected')");
            Assert.Equal(new[] { "18" }, await Strings("ScannedPhysicalQtyAcceptanceCountFromCTQQuality/D1/IT1/CTQ_Quality"));
        }

        [Fact]
        public async Task Processcolor_JoinsTheDistinctAllowedLocations()
        {
            await AppFactory.Sql("TRUNCATE tcpn_rmlcsheet_nestingindent");
            // On D1, 'A' appears twice but is joined once and sorted ahead of 'B' though inserted
            // later, and the NULL is dropped. D2's 'C' is another day.
            await AppFactory.Sql("INSERT INTO tcpn_rmlcsheet_nestingindent (loadingdday, itemcode, allowedlocations) VALUES ('D1', 'I1', 'B'), ('D1', 'I2', 'A'), ('D1', 'I3', 'A'), ('D1', 'I4', NULL), ('D2', 'I5', 'C'), ('D3', 'I6', NULL)");
            Assert.Equal("A,B", (string)V(Assert.Single(await _app.Get(Url + "Processcolor/D1")), "TotalAllowedLocations"));
            // No rows: FOR XML gives NULL and so does STUFF.
            Assert.Null((string)V(Assert.Single(await _app.Get(Url + "Processcolor/D9")), "TotalAllowedLocations"));
            // Only NULL locations: FOR XML gives '', and STUFF from past its end gives NULL.
            Assert.Null((string)V(Assert.Single(await _app.Get(Url + "Processcolor/D3")), "TotalAllowedLocations"));
        }
    }
}
