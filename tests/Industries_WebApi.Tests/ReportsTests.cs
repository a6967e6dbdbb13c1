/*
 * Integration tests for the ReportsMaster report chains, each walked step by step: customers, item
 * codes, load days, processes (and nesting numbers for plain scans), then the report rows.
 * Customers resets the shared customer, repeat-item and assembly-order tables plus the scan table
 * under test. PickItem asserts the first two steps and returns R9A, which every later step filters
 * on. Each test also seeds rows for another day and for BETA's R9C, and inserts rows out of order,
 * so that the filtering and sorting of each step are checked.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Industries_WebApi.Tests
{
    /// <summary>
    /// The report chains of api/ReportsMaster, each walked from the customer down to its report on
    /// scans inserted here.
    /// </summary>
    [Collection("db")]
    public class ReportsTests
    {
        /// <summary>
        /// Base path of every call in this class.
        /// </summary>
        private const string Url = "/api/ReportsMaster/";
        private readonly AppFactory _app;

        public ReportsTests(AppFactory app) => _app = app;

        private static string[] Strings(JToken list) => list.Select(v => (string)v).ToArray();

        /// <summary>
        /// Reads a property case-insensitively so that the checks do not depend on the response's
        /// property casing; a missing property or JSON null gives a null string.
        /// </summary>
        private static string V(JToken row, string name) => (string)((JObject)row).GetValue(name, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Builds the expected date text with DateTime.ToString under the current culture, so the
        /// report's date field must serialize to the same text, e.g. At(9) for the 9 o'clock scan.
        /// </summary>
        private static string At(int hour) => new DateTime(2026, 12, 1, hour, 0, 0).ToString();

        /// <summary>
        /// Customers ACME (twice) and BETA; ACME's repeat items R9A and R9B, of which R9B already has
        /// an assembly order (it is still reported on); BETA's R9C.
        /// </summary>
        private static async Task Customers(string scanTable)
        {
            // Deletes rather than truncates; the scan table name is concatenated into the SQL.
            await AppFactory.Sql("DELETE FROM customer; DELETE FROM repeatassmbattfacility; DELETE FROM assemblyorder; DELETE FROM " + scanTable);
            // ACME is inserted twice and after BETA; the customer list returns it once, sorted.
            await AppFactory.Sql("INSERT INTO customer (cust_name) VALUES ('BETA'), ('ACME'), ('ACME')");
            await AppFactory.Sql("INSERT INTO repeatassmbattfacility (itemcode, custname) VALUES ('R9A', 'ACME'), ('R9B', 'ACME'), ('R9C', 'BETA')");
            // R9B has an assembly order yet is still listed for ACME.
            await AppFactory.Sql("INSERT INTO assemblyorder (itemcode) VALUES ('R9B')");
        }

        /// <summary>The first two steps, common to every chain: customer, then its item codes.</summary>
        private async Task<string> PickItem()
        {
            Assert.Equal(new[] { "ACME", "BETA" }, Strings(await _app.Get(Url + "CustomerList")));
            var items = Strings(await _app.Get(Url + "MatchItemcodeListForCust/ACME"));
            Assert.Equal(new[] { "R9A", "R9B" }, items);
            // Returns R9A, the first item in sorted order.
            return items[0];
        }

        [Fact]
        public async Task ScanChainListsLoadDaysProcessesNestingsAndScans()
        {
            await Customers("scannedrecords");
            const string insert = "INSERT INTO scannedrecords (itemcode, loadday, process, nestingno, position, createdby, createddate) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6})";
            // The N1 scans are inserted out of position order (2 before 1); the report still
            // returns position 1 first.
            await AppFactory.Sql(insert, "R9A", "261201", "LASER", "N1", 2, "ann", new DateTime(2026, 12, 1, 10, 0, 0));
            await AppFactory.Sql(insert, "R9A", "261201", "LASER", "N1", 1, "bob", new DateTime(2026, 12, 1, 9, 0, 0));
            await AppFactory.Sql(insert, "R9A", "261201", "LASER", "N2", 1, "bob", new DateTime(2026, 12, 1, 11, 0, 0));
            // A BENDING scan with a null nesting number must not show up in the LASER nesting
            // list.
            await AppFactory.Sql(insert, "R9A", "261201", "BENDING", null, 3, "cid", new DateTime(2026, 12, 1, 12, 0, 0));
            // A second load day for R9A, so the load-day list has two entries.
            await AppFactory.Sql(insert, "R9A", "261130", "LASER", "N0", 1, "ann", new DateTime(2026, 11, 30, 8, 0, 0));
            await AppFactory.Sql(insert, "R9C", "261202", "WELDING", null, 1, "dan", new DateTime(2026, 12, 2, 8, 0, 0));

            string item = await PickItem();
            // Both load days of R9A, sorted; R9C's day is left out.
            Assert.Equal(new[] { "261130", "261201" }, Strings(await _app.Get(Url + $"MatchLoaddayListForItemcodeForScannedRecords/{item}")));
            Assert.Equal(new[] { "BENDING", "LASER" }, Strings(await _app.Get(Url + $"MatchProcessListForItemcodeLoaddayForScannedRecords/{item}/261201")));
            Assert.Equal(new[] { "N1", "N2" }, Strings(await _app.Get(Url + $"MatchNestingNoListForItemcodeLoaddayProcessForScannedRecords/{item}/261201/LASER")));

            var laser = await _app.Get(Url + $"ScannedRecordsReportForLaser/{item}/261201/LASER/N1");
            // Joins position, user and time with '|' so that each row is checked in one
            // comparison.
            Assert.Equal(new[] { "1|bob|" + At(9), "2|ann|" + At(10) },
                laser.Select(r => V(r, "Position") + "|" + V(r, "Createdby") + "|" + V(r, "CreatedDate")));

            var other = await _app.Get(Url + $"ScannedRecordsReportForOtherThanLaser/{item}/261201/BENDING");
            Assert.Equal(new[] { "3|cid|" + At(12) },
                other.Select(r => V(r, "Position") + "|" + V(r, "Createdby") + "|" + V(r, "CreatedDate")));
        }

        [Theory]
        [InlineData("CTQProduction", "scannedctqrecordsproductions")]
        [InlineData("CTQQuality", "scannedctqrecordsqualities")]
        public async Task CtqChainListsLoadDaysProcessesAndInspections(string chain, string table)
        {
            await Customers(table);
            string insert = "INSERT INTO " + table + " (itemcode, loadday, process, position, createdby, createddate, inspectorname) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6})";
            await AppFactory.Sql(insert, "R9A", "261201", "WELDING", 2, "ann", new DateTime(2026, 12, 1, 10, 0, 0), "Ivy");
            // bob's earlier scan has no inspector; the report lists it first at position 1.
            await AppFactory.Sql(insert, "R9A", "261201", "WELDING", 1, "bob", new DateTime(2026, 12, 1, 9, 0, 0), null);
            await AppFactory.Sql(insert, "R9A", "261201", "PAINTING", 1, "cid", new DateTime(2026, 12, 1, 11, 0, 0), "Ivy");
            // Same process on another day, which must not appear in the 261201 report.
            await AppFactory.Sql(insert, "R9A", "261203", "WELDING", 1, "cid", new DateTime(2026, 12, 3, 11, 0, 0), "Ivy");
            await AppFactory.Sql(insert, "R9C", "261202", "WELDING", 1, "dan", new DateTime(2026, 12, 2, 8, 0, 0), "Joe");

            string item = await PickItem();
            Assert.Equal(new[] { "261201", "261203" }, Strings(await _app.Get(Url + $"MatchLoaddayListForItemcodeFor{chain}/{item}")));
            Assert.Equal(new[] { "PAINTING", "WELDING" }, Strings(await _app.Get(Url + $"MatchProcessListForItemcodeLoaddayFor{chain}/{item}/261201")));

            var report = await _app.Get(Url + $"ScannedRecordsReportFor{chain}/{item}/261201/WELDING");
            // A null inspector joins as an empty string, hence the trailing '|'.
            Assert.Equal(new[] { "1|bob|" + At(9) + "|", "2|ann|" + At(10) + "|Ivy" },
                report.Select(r => V(r, "Position") + "|" + V(r, "Createdby") + "|" + V(r, "CreatedDate") + "|" + V(r, "Inspectorname")));
            // Confirms the value is really null and not an empty string.
            Assert.Null(V(report[0], "Inspectorname"));
        }

        [Theory]
        [InlineData("SignoffProduction", "scannedphysicalqtyacceptanceproductions")]
        [InlineData("SignoffQuality", "scannedphysicalqtyacceptancequalities")]
        public async Task SignoffChainListsLoadDaysHandoversAndQuantities(string chain, string table)
        {
            await Customers(table);
            string insert = "INSERT INTO " + table + " (itemcode, loadday, handoverprocessfrom, handoverprocessto, totalqty, receivedqty, acceptorname, signeddate) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})";
            await AppFactory.Sql(insert, "R9A", "261201", "LASER", "BENDING", 40, 38, "Eve", new DateTime(2026, 12, 1, 10, 0, 0));
            // A second LASER-to-BENDING sign-off with no received quantity.
            await AppFactory.Sql(insert, "R9A", "261201", "LASER", "BENDING", 12, null, "Fay", new DateTime(2026, 12, 1, 14, 0, 0));
            // A different handover pair on the same day, excluded from the LASER/BENDING report.
            await AppFactory.Sql(insert, "R9A", "261201", "BENDING", "WELDING", 38, 38, "Eve", new DateTime(2026, 12, 1, 16, 0, 0));
            await AppFactory.Sql(insert, "R9A", "261204", "LASER", "BENDING", 5, 5, "Eve", new DateTime(2026, 12, 4, 10, 0, 0));
            await AppFactory.Sql(insert, "R9C", "261202", "LASER", "PAINTING", 9, 9, "Gus", new DateTime(2026, 12, 2, 10, 0, 0));

            string item = await PickItem();
            Assert.Equal(new[] { "261201", "261204" }, Strings(await _app.Get(Url + $"MatchLoaddayListForItemcodeFor{chain}/{item}")));
            var pairs = await _app.Get(Url + $"MatchProcessListForItemcodeLoaddayFor{chain}/{item}/261201");
            // Pairs are sorted by the from process, so BENDING>WELDING comes before LASER>BENDING.
            Assert.Equal(new[] { "BENDING>WELDING", "LASER>BENDING" },
                pairs.Select(p => V(p, "HandoverProcessFrom") + ">" + V(p, "HandoverProcessTo")));

            var report = await _app.Get(Url + $"ScannedRecordsReportFor{chain}/{item}/261201/LASER/BENDING");
            // Only the two LASER-to-BENDING rows of 261201 remain.
            Assert.Equal(2, report.Count());
            Assert.Equal(40, (int)((JObject)report[0]).GetValue("Totalqty", StringComparison.OrdinalIgnoreCase));
            Assert.Equal(38, (int)((JObject)report[0]).GetValue("Receivedqty", StringComparison.OrdinalIgnoreCase));
            Assert.Equal(At(10) + "|Eve", V(report[0], "Signeddate") + "|" + V(report[0], "Acceptorname"));
            Assert.Equal(12, (int)((JObject)report[1]).GetValue("Totalqty", StringComparison.OrdinalIgnoreCase));
            // The missing received quantity comes back as JSON null, not 0.
            Assert.Equal(JTokenType.Null, ((JObject)report[1]).GetValue("Receivedqty", StringComparison.OrdinalIgnoreCase).Type);
            Assert.Equal(At(14) + "|Fay", V(report[1], "Signeddate") + "|" + V(report[1], "Acceptorname"));
        }
    }
}
