/*
 * Exercises the LoginForms, LoginMaster, NestingMaster, OpenPOMaster, POItemCodeMatch, POMaster
 * and PriceMaster endpoints and the QR data endpoint over HTTP, against a PostgreSQL database.
 * Each test first truncates the tables it touches. Sharing the "db" collection keeps xUnit from
 * running these tests in parallel with other classes in that collection, which share the same
 * tables. Requests go through the injected AppFactory. Scalar reads the database directly to check
 * what the responses don't show, such as stored passwords and old rows copied into history tables.
 * Most tests end with Delete, which empties the master through its endpoint.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Npgsql;
using Xunit;

namespace Industries_WebApi.Tests
{
    /// <summary>
    /// The LoginForms, LoginMaster, NestingMaster, OpenPOMaster, POItemCodeMatch, POMaster and
    /// PriceMaster controllers and QR's getQRData, through their endpoints.
    /// </summary>
    [Collection("db")]
    public class Master2Tests
    {
        private readonly AppFactory _app;

        /// <summary>
        /// xUnit injects the factory through the constructor, so every test in this class sends its
        /// requests through the same AppFactory instance.
        /// </summary>
        public Master2Tests(AppFactory app) => _app = app;

        /// <summary>
        /// Takes a comma-separated list of table names, so one call can empty a master table and
        /// its history table in one statement. The names are pasted into the SQL text, so callers
        /// pass literal table names.
        /// </summary>
        private static Task Clear(string tables) => AppFactory.Sql("TRUNCATE " + tables);

        /// <summary>The first column of the first row of a query.</summary>
        private static async Task<object> Scalar(string sql)
        {
            // Opens its own connection rather than going through the web app, so it reads what the
            // endpoints have already written.
            await using var connection = new NpgsqlConnection(AppFactory.ConnectionString);
            await connection.OpenAsync();
            await using var command = new NpgsqlCommand(sql, connection);
            // The result is the boxed column value, so callers compare it with the matching CLR
            // type: 12 for an integer column, 12.75m for a numeric one, and 4L for count(*), which
            // PostgreSQL returns as bigint.
            return await command.ExecuteScalarAsync();
        }

        /// <summary>
        /// Sends raw JSON text instead of a serialized object, so a body can carry only the fields
        /// a case names. The response is returned without any check, so callers can assert on error
        /// statuses.
        /// </summary>
        private async Task<HttpResponseMessage> Call(HttpMethod method, string url, string json) =>
            await _app.CreateClient().SendAsync(new HttpRequestMessage(method, url)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            });

        private async Task Delete(string url)
        {
            // The delete-all endpoint must answer 200 with the literal text Success.
            var response = await _app.CreateClient().DeleteAsync(url);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("Success", await response.Content.ReadAsStringAsync());
            // Reads the same URL back, so an empty list proves every row is gone.
            Assert.Empty(await _app.Get(url));
        }

        [Fact]
        public async Task LoginForms()
        {
            // Clears the table first so the list assertions below see only the two rows this test
            // posts.
            await Clear("loginforms");
            // Both rows go in one POST, and the answer holds the inserted rows. The request sends
            // no createddate, so finding one on each answer row shows the insert fills it.
            var posted = await _app.Send(HttpMethod.Post, "/api/LoginForms", new[]
            {
                new { LoginId = "u1", FormAccess = "PO,Price" },
                new { LoginId = "u2", FormAccess = "Nesting" },
            });
            Assert.Equal(2, posted.Count());
            Assert.All(posted, r => Assert.NotNull((DateTime?)r["createddate"]));

            // JSON property names come back camel-cased (loginId), although the request used
            // LoginId; the list order must be u1 then u2.
            Assert.Equal(new[] { "u1", "u2" }, (await _app.Get("/api/LoginForms")).Select(r => (string)r["loginId"]));
            Assert.Equal("Nesting", (string)(await _app.Get("/api/LoginForms/u2")).Single()["formAccess"]);

            // Only u2 is sent. The two reads below check that u2 changed and that u1 kept
            // PO,Price.
            var updated = await _app.Send(HttpMethod.Put, "/api/LoginForms", new[] { new { LoginId = "u2", FormAccess = "Nesting,QR" } });
            Assert.NotNull((DateTime?)updated.Single()["updateddate"]);
            Assert.Equal("Nesting,QR", (string)(await _app.Get("/api/LoginForms/u2")).Single()["formAccess"]);
            Assert.Equal("PO,Price", (string)(await _app.Get("/api/LoginForms/u1")).Single()["formAccess"]);

            // Closing with Delete also checks the delete-all endpoint for this master.
            await Delete("/api/LoginForms");
        }

        [Fact]
        public async Task LoginMaster()
        {
            // Two users are seeded: one live (L) and one retired (R), each with its own plain-text
            // password.
            await Clear("loginmasters");
            var posted = await _app.Send(HttpMethod.Post, "/api/LoginMaster", new[]
            {
                new { Username = "Asha", LoginId = "asha", Department = "Stores", Password = "pw1", LiveorRetired = "L" },
                new { Username = "Ravi", LoginId = "ravi", Department = "QA", Password = "pw2", LiveorRetired = "R" },
            });
            Assert.Equal(2, posted.Count());
            // The stored value must differ from the posted pw1, so the insert changes the password
            // before saving it. Login with the plain text still has to work, as the later Login
            // call shows.
            Assert.NotEqual("pw1", (string)await Scalar("SELECT password FROM loginmasters WHERE loginid = 'asha'"));

            Assert.Equal(new[] { "asha", "ravi" }, (await _app.Get("/api/LoginMaster")).Select(r => (string)r["loginId"]));
            Assert.Equal("QA", (string)(await _app.Get("/api/LoginMaster/ravi")).Single()["department"]);

            // An update without a password keeps the stored one.
            await _app.Send(HttpMethod.Put, "/api/LoginMaster", new[]
            {
                new { Username = "Ravi K", LoginId = "ravi", Department = "Planning", LiveorRetired = "L" },
            });
            // The read after the password-less update is used for three checks: the new
            // department, the new username and the password field.
            var ravi = (await _app.Get("/api/LoginMaster/ravi")).Single();
            Assert.Equal("Planning", (string)ravi["department"]);
            Assert.Equal("Ravi K", (string)ravi["username"]);
            // The read endpoint hands back no password value, even though one is stored.
            Assert.Null((string)ravi["password"]);
            // Logging in with the original pw2 after the update is how the test proves the stored
            // password was kept.
            Assert.Single(await _app.Send(HttpMethod.Post, "/api/LoginMaster/Login", new { LoginId = "ravi", Password = "pw2" }));
            // The other user, absent from the update list, keeps its department.
            Assert.Equal("Stores", (string)(await _app.Get("/api/LoginMaster/asha")).Single()["department"]);

            await Delete("/api/LoginMaster");
        }

        [Theory]
        [InlineData("asha", "pw1", "Asha")]
        [InlineData("asha", "wrong", null)]
        [InlineData("ravi", "pw2", null)] // retired
        public async Task LoginFindsOnlyALiveUserWithItsPassword(string loginId, string password, string found)
        {
            // Each case reseeds the same two users, so the outcome depends only on the login id
            // and password of that case.
            await Clear("loginmasters");
            await _app.Send(HttpMethod.Post, "/api/LoginMaster", new[]
            {
                new { Username = "Asha", LoginId = "asha", Department = "Stores", Password = "pw1", LiveorRetired = "L" },
                new { Username = "Ravi", LoginId = "ravi", Department = "QA", Password = "pw2", LiveorRetired = "R" },
            });
            // Uses the factory's own Call, which returns the raw response, so a refused login can
            // be checked by status code.
            var response = await _app.Call(HttpMethod.Post, "/api/LoginMaster/Login", new { LoginId = loginId, Password = password });
            // A null expected name means the endpoint must answer 401. The second case has a wrong
            // password; the third has the correct password of the retired user, so being live is
            // required as well.
            Assert.Equal(found == null ? HttpStatusCode.Unauthorized : HttpStatusCode.OK, response.StatusCode);
            if (found != null)
            {
                // On success the body is a JSON array holding only the matching user's row.
                Assert.Equal(new[] { found }, JArray.Parse(await response.Content.ReadAsStringAsync()).Select(r => (string)r["username"]));
            }
        }

        /// <summary>
        /// The item code is the part of the key before the first dash, so IC2-N1 gives IC2. The
        /// planning load day is always D1, so the D1 routes find every row built here.
        /// </summary>
        private static object Nesting(string key, string nestingNo, int? qty, int? nestingQty) => new
        {
            ItemcodewithNestingnum = key, PlanningLoadDay = "D1", Itemcode = key.Split('-')[0], Qty = qty,
            Nestingnumber = nestingNo, Fy = 2026, LoadDay = 1, Nestingno = nestingNo, NestingQty = nestingQty,
            ProcessQty = 2, StartPosition = 1, EndPosition = 4, Printflag = 0, Createdby = "test",
        };

        [Fact]
        public async Task NestingMaster()
        {
            // Both the nesting table and its history table are emptied, because the history row
            // count is asserted at the end.
            await Clear("nestingmasters, nestingmasterhistories");
            // The first row's null quantity makes that column text in the table-valued parameter.
            Assert.Empty(await _app.Send(HttpMethod.Post, "/api/NestingMaster/PostNestingMaster", new[]
            {
                Nesting("IC1-N1", "N1", null, 5), Nesting("IC2-N1", "N1", 12, 6),
            }));
            // Reads the list back to check keys and quantities in order.
            var all = await _app.Get("/api/NestingMaster");
            Assert.Equal(new[] { "IC1-N1", "IC2-N1" }, all.Select(r => (string)r["itemcodewithNestingnum"]));
            // The null quantity survives the round trip, and the second row's 12 comes back as a
            // number.
            Assert.Equal(new int?[] { null, 12 }, all.Select(r => (int?)r["qty"]));
            // The one-part GET route selects by planning load day; both rows were built with D1.
            Assert.Equal(2, (await _app.Get("/api/NestingMaster/D1")).Count());

            // The single-row PUT takes the load day in the route and the row in the body. Before
            // IC2-N1 changes from 12 to 20, its old row is copied to history, as the Scalar check
            // shows.
            await _app.Send(HttpMethod.Put, "/api/NestingMaster/D1", Nesting("IC2-N1", "N1", 20, 6));
            var row = (await _app.Get("/api/NestingMaster")).Single(r => (string)r["itemcodewithNestingnum"] == "IC2-N1");
            Assert.Equal(20, (int)row["qty"]);
            Assert.NotNull((DateTime?)row["updateddate"]);
            // Scalar boxes an int for this integer column, so the expected value is the int 12.
            Assert.Equal(12, await Scalar("SELECT qty FROM nestingmasterhistories WHERE itemcodewithnestingnum = 'IC2-N1'"));

            // The list PUT changes IC1-N1 from null to 7. First() reaches it because the list read
            // above returned IC1-N1 first.
            await _app.Send(HttpMethod.Put, "/api/NestingMaster", new[] { Nesting("IC1-N1", "N1", 7, 5) });
            Assert.Equal(7, (int)(await _app.Get("/api/NestingMaster")).First()["qty"]);

            await Delete("/api/NestingMaster");
            // History ends with 4 rows: one from each of the two PUTs and one for each of the two
            // rows removed by the delete, so deleting also copies rows to history.
            Assert.Equal(4L, await Scalar("SELECT count(*) FROM nestingmasterhistories"));
        }

        [Fact]
        public async Task DummyNestingRowsGoIntoNestingMasterByName()
        {
            // Only nestingmasters is cleared, because this test reads back from that table and
            // checks no history.
            await Clear("nestingmasters");
            // The dummy rows carry a CustomerName and have no Fy or Nestingnumber. The POST
            // answers an empty array, and the row is then found through the NestingMaster read
            // route by its load day DD1.
            Assert.Empty(await _app.Send(HttpMethod.Post, "/api/NestingMaster/PostDummyNestingMaster", new[]
            {
                new { ItemcodewithNestingnum = "IC9-N3", PlanningLoadDay = "DD1", Itemcode = "IC9", Qty = 3, Nestingno = "N3",
                      NestingQty = 1, ProcessQty = 2, Printflag = 1, StartPosition = 10, EndPosition = 12, CustomerName = "Acme" },
            }));
            var row = (await _app.Get("/api/NestingMaster/DD1")).Single();
            // Print flag, start position and end position must arrive as posted: 1, 10 and 12.
            Assert.Equal(new[] { 1, 10, 12 }, new[] { (int)row["printflag"], (int)row["startPosition"], (int)row["endPosition"] });
            Assert.NotNull((DateTime?)row["createddate"]);
        }

        [Fact]
        public async Task QRDataGivesEachNestingRowWithItsImage()
        {
            // Three rows over two nesting numbers are seeded. Only the two under N1 belong to
            // /api/QR/D1/N1, so IC3 under N2 must be left out.
            await Clear("nestingmasters");
            await _app.Send(HttpMethod.Post, "/api/NestingMaster/PostNestingMaster", new[]
            {
                Nesting("IC1-N1", "N1", 12, 5), Nesting("IC2-N1", "N1", 8, 4), Nesting("IC3-N2", "N2", 1, 1),
            });
            var data = await _app.Get("/api/QR/D1/N1");
            // Sorted before comparing because the order of the QR answer is not asserted.
            Assert.Equal(new[] { "IC1", "IC2" }, data.Select(r => (string)r["itemcode"]).OrderBy(s => s));
            var first = data.Single(r => (string)r["itemcode"] == "IC1");
            // The QR row repeats load day, nesting number, quantity and nesting quantity from
            // IC1-N1: D1, N1, 12 and 5.
            Assert.Equal(("D1", "N1", 12, 5), ((string)first["loadday"], (string)first["nestingNo"], (int)first["qty"], (int)first["nestingQty"]));
            string image = (string)first["base64Str"];
            Assert.StartsWith("data:image/png;base64,", image);
            // Removing the data-URL prefix leaves base64 PNG bytes, which System.Drawing must be
            // able to decode as a bitmap.
            using var bitmap = new Bitmap(new MemoryStream(Convert.FromBase64String(image.Substring("data:image/png;base64,".Length))));
            // The decoded image width must be a multiple of 20 pixels.
            Assert.Equal(0, bitmap.Width % 20);

            // A nesting number with no rows gives an empty list, not an error.
            Assert.Empty(await _app.Get("/api/QR/D1/N9"));
        }

        /// <summary>
        /// The purchase order number is the key part before the first dash, and the total is price
        /// times quantity. Quantity loaded starts at 0, and quantity not loaded at the full
        /// quantity.
        /// </summary>
        private static object OpenPo(string key, string itemcode, decimal price, int qty) => new
        {
            PowithItemCode = key, CustomerName = "Acme", CustomerCode = "C1", Ponumber = key.Split('-')[0],
            Podate = new DateTime(2026, 3, 1), Poitemcode = "P" + itemcode, ItemcodeforLoading = itemcode,
            UnitCostorBasicPrice = price, PodeliveryQty = qty, TotalSalePrice = price * qty, LiveorRetired = "L",
            QtyLoaded = 0, QtyNotLoaded = qty,
        };

        [Fact]
        public async Task OpenPOMaster()
        {
            await Clear("openpomasters, openpomasterhistories");
            // Both rows are posted in one request.
            var posted = await _app.Send(HttpMethod.Post, "/api/OpenPOMaster", new[] { OpenPo("PO1-A", "A", 12.5m, 4), OpenPo("PO1-B", "B", 3m, 10) });
            // The answer echoes the totals 12.5 × 4 = 50 and 3 × 10 = 30.
            Assert.Equal(new[] { 50m, 30m }, posted.Select(r => (decimal)r["totalSalePrice"]));

            Assert.Equal(new[] { "PO1-A", "PO1-B" }, (await _app.Get("/api/OpenPOMaster")).Select(r => (string)r["powithItemCode"]));
            // The one-part route selects by ItemcodeforLoading (A), not by the PO1-A key.
            var a = (await _app.Get("/api/OpenPOMaster/A")).Single();
            Assert.Equal(new DateTime(2026, 3, 1), (DateTime)a["podate"]);

            // Raising the quantity from 4 to 6 copies the old row to history first; the answer is
            // the updated row.
            var updated = await _app.Send(HttpMethod.Put, "/api/OpenPOMaster/A", OpenPo("PO1-A", "A", 12.5m, 6));
            Assert.Equal(6, (int)updated.Single()["podeliveryQty"]);
            Assert.Equal(6, (int)(await _app.Get("/api/OpenPOMaster/A")).Single()["podeliveryQty"]);
            // Only one history row exists at this point, so the query needs no filter.
            Assert.Equal(4, await Scalar("SELECT podeliveryqty FROM openpomasterhistories"));

            // The list PUT finds PO1-B through the body alone and changes its unit price from 3 to
            // 4.
            await _app.Send(HttpMethod.Put, "/api/OpenPOMaster", new[] { OpenPo("PO1-B", "B", 4m, 10) });
            Assert.Equal(4m, (decimal)(await _app.Get("/api/OpenPOMaster/B")).Single()["unitCostorBasicPrice"]);

            await Delete("/api/OpenPOMaster");
        }

        [Fact]
        public async Task POItemCodeMatch()
        {
            // The matches table and its history table are both emptied, because the history is
            // queried below.
            await Clear("poitemcodematches, poitemcodematchhistories");
            var posted = await _app.Send(HttpMethod.Post, "/api/POItemCodeMatch", new[]
            {
                new { Poitemcode = "CUST-1", ItemcodeforLoading = "IC1", Createdby = "test" },
                new { Poitemcode = "CUST-2", ItemcodeforLoading = "IC2", Createdby = "test" },
            });
            Assert.Equal(2, posted.Count());
            Assert.Equal(new[] { "CUST-1", "CUST-2" }, (await _app.Get("/api/POItemCodeMatch")).Select(r => (string)r["poitemcode"]));
            // The one-part route selects by loading item code, so IC2 finds CUST-2.
            Assert.Equal("CUST-2", (string)(await _app.Get("/api/POItemCodeMatch/IC2")).Single()["poitemcode"]);

            // Modifiedby appears only on the update body, and the answer must carry it back.
            var updated = await _app.Send(HttpMethod.Put, "/api/POItemCodeMatch/IC2", new { Poitemcode = "CUST-2", ItemcodeforLoading = "IC2", Modifiedby = "lead" });
            Assert.Equal("lead", (string)updated.Single()["modifiedby"]);
            Assert.Equal("lead", (string)(await _app.Get("/api/POItemCodeMatch/IC2")).Single()["modifiedby"]);
            // History keeps the copy taken before the update, so its modifiedby is still null.
            Assert.Equal("IC2", await Scalar("SELECT itemcodeforloading FROM poitemcodematchhistories WHERE modifiedby IS NULL"));

            // The list form re-points a purchase order item code to another loading code.
            await _app.Send(HttpMethod.Put, "/api/POItemCodeMatch", new[] { new { Poitemcode = "CUST-1", ItemcodeforLoading = "IC3" } });
            // After the list PUT, no row is left under IC1 and CUST-1 is found under IC3. The list
            // form therefore matches rows by Poitemcode, not by the loading code.
            Assert.Empty(await _app.Get("/api/POItemCodeMatch/IC1"));
            Assert.Equal("CUST-1", (string)(await _app.Get("/api/POItemCodeMatch/IC3")).Single()["poitemcode"]);

            await Delete("/api/POItemCodeMatch");
        }

        /// <summary>
        /// The key joins purchase order number and item code with a dash (PO7 and B give PO7-B),
        /// and the total is 2.5 times the quantity, so 8 gives 20.
        /// </summary>
        private static object Po(string ponumber, string itemcode, int qty) => new
        {
            PowithItemCode = ponumber + "-" + itemcode, CustomerName = "Acme", CustomerCode = "C1", Ponumber = ponumber,
            Podate = new DateTime(2026, 2, 1), Poitemcode = "P" + itemcode, ItemcodeforLoading = itemcode,
            UnitCostorBasicPrice = 2.5m, PodeliveryDate = new DateTime(2026, 4, 1), PodeliveryQty = qty,
            TotalSalePrice = 2.5m * qty, CustomerServiceLoadDay = "CS1", LiveorRetired = "L", Status = "Open",
        };

        [Fact]
        public async Task POMaster()
        {
            // The purchase order table and its history table are cleared, because the history
            // count is asserted later.
            await Clear("pomasters, pomasterhistories");
            var posted = await _app.Send(HttpMethod.Post, "/api/POMaster", new[] { Po("PO7", "A", 4), Po("PO7", "B", 8) });
            Assert.All(posted, r => Assert.NotNull((DateTime?)r["createddate"]));

            Assert.Equal(new[] { "PO7-A", "PO7-B" }, (await _app.Get("/api/POMaster")).Select(r => (string)r["powithItemCode"]));
            // Single-row reads take both the purchase order number and the loading item code in
            // the route.
            var b = (await _app.Get("/api/POMaster/PO7/B")).Single();
            // Quantity 8 gives a total of 2.5 × 8 = 20, and the status is stored as posted.
            Assert.Equal((8, 20m, "Open"), ((int)b["podeliveryQty"], (decimal)b["totalSalePrice"], (string)b["status"]));

            // Changing the quantity from 8 to 9 leaves the old 8 in history.
            var updated = await _app.Send(HttpMethod.Put, "/api/POMaster/PO7/B", Po("PO7", "B", 9));
            Assert.Equal(9, (int)updated.Single()["podeliveryQty"]);
            Assert.Equal(9, (int)(await _app.Get("/api/POMaster/PO7/B")).Single()["podeliveryQty"]);
            Assert.Equal(8, await Scalar("SELECT podeliveryqty FROM pomasterhistories"));

            // The list PUT matches PO7-A from the body alone.
            await _app.Send(HttpMethod.Put, "/api/POMaster", new[] { Po("PO7", "A", 5) });
            Assert.Equal(5, (int)(await _app.Get("/api/POMaster/PO7/A")).Single()["podeliveryQty"]);

            // The load day goes only onto the posted lines.
            var loaded = await _app.Send(HttpMethod.Put, "/api/POMaster/LD-0412", new[] { Po("PO7", "A", 5) });
            // The answer holds only the one posted line, now carrying the route's load day.
            Assert.Equal("LD-0412", (string)loaded.Single()["planningLoadDay"]);
            // In list order PO7-A then PO7-B, only A has the load day; B keeps null.
            Assert.Equal(new[] { "LD-0412", null }, (await _app.Get("/api/POMaster")).Select(r => (string)r["planningLoadDay"]));
            // Three history rows: one each from the single-row PUT, the list PUT and the load-day
            // PUT.
            Assert.Equal(3L, await Scalar("SELECT count(*) FROM pomasterhistories"));

            await Delete("/api/POMaster");
        }

        /// <summary>
        /// Uom and BasicPrice are nullable, so a row can be posted without them.
        /// </summary>
        private static object Price(string itemcode, decimal? price, int? uom) => new
        {
            Itemcode = itemcode, Description = "Bracket " + itemcode, Customer = "Acme", CustomerCode = "C1",
            Uom = uom, BasicPrice = price, Taxset = "GST18", Createdby = "test",
        };

        [Fact]
        public async Task PriceMaster()
        {
            await Clear("pricemasters, pricemasterhistories");
            // PR1 has no uom and PR2 has uom 2.
            var posted = await _app.Send(HttpMethod.Post, "/api/PriceMaster", new[] { Price("PR1", 12.75m, null), Price("PR2", 3m, 2) });
            // The first row's null uom comes back null, and the second row's 2 as a number.
            Assert.Equal(new int?[] { null, 2 }, posted.Select(r => (int?)r["uom"]));

            Assert.Equal(new[] { "PR1", "PR2" }, (await _app.Get("/api/PriceMaster")).Select(r => (string)r["itemcode"]));
            Assert.Equal(12.75m, (decimal)(await _app.Get("/api/PriceMaster/PR1")).Single()["basicPrice"]);
            // POST to /false with a list of item codes returns rows only for the codes that exist:
            // PR2 but not PR9.
            Assert.Equal(new[] { "PR2" }, (await _app.Send(HttpMethod.Post, "/api/PriceMaster/false", new[] { "PR2", "PR9" })).Select(r => (string)r["itemcode"]));

            // Changing the price from 12.75 to 13 copies the old row to history.
            var updated = await _app.Send(HttpMethod.Put, "/api/PriceMaster/PR1", Price("PR1", 13m, 1));
            Assert.Equal(13m, (decimal)updated.Single()["basicPrice"]);
            Assert.Equal(13m, (decimal)(await _app.Get("/api/PriceMaster/PR1")).Single()["basicPrice"]);
            // The numeric column is boxed as decimal, so the expected value is 12.75m.
            Assert.Equal(12.75m, await Scalar("SELECT basicprice FROM pricemasterhistories"));

            // The list PUT finds PR2 through the body and changes its price from 3 to 3.5.
            await _app.Send(HttpMethod.Put, "/api/PriceMaster", new[] { Price("PR2", 3.5m, 2) });
            Assert.Equal(3.5m, (decimal)(await _app.Get("/api/PriceMaster/PR2")).Single()["basicPrice"]);

            await Delete("/api/PriceMaster");
        }

        [Theory]
        [InlineData("/api/NestingMaster/D5", "{\"PlanningLoadDay\":\"D6\"}", HttpStatusCode.BadRequest)]
        [InlineData("/api/NestingMaster/D5", "{\"PlanningLoadDay\":\"D5\"}", HttpStatusCode.NotFound)]
        [InlineData("/api/OpenPOMaster/X1", "{\"ItemcodeforLoading\":\"X2\"}", HttpStatusCode.BadRequest)]
        [InlineData("/api/OpenPOMaster/X1", "{\"ItemcodeforLoading\":\"X1\"}", HttpStatusCode.NotFound)]
        [InlineData("/api/POItemCodeMatch/X1", "{\"ItemcodeforLoading\":\"X2\"}", HttpStatusCode.BadRequest)]
        [InlineData("/api/POItemCodeMatch/X1", "{\"ItemcodeforLoading\":\"X1\"}", HttpStatusCode.NotFound)]
        [InlineData("/api/POMaster/PO1/X1", "{\"Ponumber\":\"PO2\",\"ItemcodeforLoading\":\"X1\"}", HttpStatusCode.BadRequest)]
        [InlineData("/api/POMaster/PO1/X1", "{\"Ponumber\":\"PO1\",\"ItemcodeforLoading\":\"X2\"}", HttpStatusCode.BadRequest)]
        [InlineData("/api/POMaster/PO1/X1", "{\"Ponumber\":\"PO1\",\"ItemcodeforLoading\":\"X1\"}", HttpStatusCode.NotFound)]
        [InlineData("/api/PriceMaster/X1", "{\"Itemcode\":\"X2\"}", HttpStatusCode.BadRequest)]
        [InlineData("/api/PriceMaster/X1", "{\"Itemcode\":\"X1\"}", HttpStatusCode.NotFound)]
        public async Task PutOfOneRowNeedsTheRouteKeyInTheBodyAndInTheTable(string url, string body, HttpStatusCode status)
        {
            // All five tables are emptied, so no route key exists. A body whose key differs from
            // the route gets 400 even with nothing to find, and a matching key gets 404. The
            // POMaster route has two parts, so a mismatch in either the number or the item code
            // gives 400.
            await Clear("nestingmasters, openpomasters, poitemcodematches, pomasters, pricemasters");
            // Raw JSON lets each case send just the key fields.
            Assert.Equal(status, (await Call(HttpMethod.Put, url, body)).StatusCode);
        }
    }
}
