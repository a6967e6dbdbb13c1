/*
 * Runs insert, list, read-by-key, update and delete through the endpoints of the first group of
 * master controllers, checking updates and deletes against the matching history table in
 * PostgreSQL. Theories cover the four masters keyed by one code and use shared helpers that build
 * bodies as dictionaries and read fields by name in any casing. Facts cover masters with a
 * database identity, a two-part key or a planning load day. Count queries the tables directly with
 * numbered parameters, while Clear and Delete reset or empty tables. Every test truncates its
 * tables first and shares the "db" collection with the other database tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Npgsql;
using Xunit;

namespace Industries_WebApi.Tests
{
    /// <summary>
    /// The master controllers AssemblyMaster, ComponentMaster, CTQMaster, CustomerMaster, DummyMaster,
    /// IndividualBatch, ItemMaster and ItemMasterRM: insert, list, read by key, update (with the old row
    /// kept in the History table) and delete, through their endpoints.
    /// </summary>
    [Collection("db")]
    public class MasterTests
    {
        private readonly AppFactory _app;

        public MasterTests(AppFactory app) => _app = app;

        /// <summary>
        /// Looks the property up ignoring case, so ItemCode also matches the camel-cased itemCode;
        /// a missing property gives null.
        /// </summary>
        private static JToken V(JToken row, string name) => ((JObject)row).GetValue(name, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Sorted, so comparisons don't depend on the order in which an endpoint returns rows.
        /// </summary>
        private static IEnumerable<string> Values(JToken rows, string name) => rows.Select(r => (string)V(r, name)).OrderBy(v => v);

        /// <summary>Counts rows of the database; {0}, {1}, ... stand for the values.</summary>
        private static async Task<long> Count(string sql, params object[] values)
        {
            await using var connection = new NpgsqlConnection(AppFactory.ConnectionString);
            await connection.OpenAsync();
            // Replaces each {i} with @pi and binds the value as a parameter. For example, "...
            // WHERE a = {0} AND b = {1}" with "K-1" and "first" runs "... WHERE a = @p0 AND b =
            // @p1". Callers building the text with interpolation must double the braces, as in
            // {{0}}.
            await using var command = new NpgsqlCommand(string.Format(sql, values.Select((_, i) => (object)("@p" + i)).ToArray()), connection);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i]);
            }
            // count(*) comes back as bigint; converting gives a long for the comparisons.
            return Convert.ToInt64(await command.ExecuteScalarAsync());
        }

        /// <summary>
        /// Empties a master and its history table in one statement.
        /// </summary>
        private static Task Clear(string master, string history) => AppFactory.Sql($"TRUNCATE {master}, {history}");

        private async Task<HttpStatusCode> Status(HttpMethod method, string url, object body) =>
            (await _app.Call(method, url, body)).StatusCode;

        private async Task Delete(string api, string master)
        {
            // No status code is checked here; the answer text must be the literal Success.
            var response = await _app.CreateClient().DeleteAsync("/api/" + api);
            Assert.Equal("Success", await response.Content.ReadAsStringAsync());
            Assert.Empty(await _app.Get("/api/" + api));
            // Besides the empty list from the endpoint, the row count is read straight from the
            // master table.
            Assert.Equal(0, await Count($"SELECT count(*) FROM {master}"));
        }

        /// <summary>
        /// A dictionary lets each theory case choose the key's property name. When field is null
        /// only the key is set, so Row("Itemcode", "K-1") gives a body with Itemcode = K-1 and
        /// nothing else.
        /// </summary>
        private static Dictionary<string, object> Row(string key, string code, string field = null, object value = null)
        {
            var row = new Dictionary<string, object> { [key] = code };
            if (field != null)
            {
                row[field] = value;
            }
            return row;
        }

        // The masters keyed by one code, with PUT {id}, PUT of a list and POST {val} of a list of codes.
        // CustomerMaster and ItemMasterRM insert without reading rows back, so their POST answers [].
        [Theory]
        [InlineData("ComponentMaster", "componentmaster", "ItemCode", "Description", 2)]
        [InlineData("CustomerMaster", "customermaster", "NewCustomerCode", "CustomerName", 0)]
        [InlineData("ItemMaster", "itemmaster", "Itemcode", null, 2)]
        [InlineData("ItemMasterRM", "itemmasterrm", "Itemcode", null, 0)]
        public async Task MasterKeyedByCode(string api, string master, string key, string field, int postedBack)
        {
            // Table names come from the lower-case master name plus s and histories;
            // componentmaster gives componentmasters and componentmasterhistories.
            await Clear(master + "s", master + "histories");
            string url = "/api/" + api;

            var posted = await _app.Send(HttpMethod.Post, url, new[] { Row(key, "K-1", field, "first"), Row(key, "K-2", field, "second") });
            Assert.Equal(postedBack, posted.Count());

            var all = await _app.Get(url);
            Assert.Equal(new[] { "K-1", "K-2" }, Values(all, key));
            // The creation-date check runs only for the cases that post a field: ComponentMaster
            // and CustomerMaster.
            if (field != null)
            {
                Assert.All(all, r => Assert.NotNull((DateTime?)V(r, "Createddate")));
            }
            var one = await _app.Get(url + "/K-2");
            Assert.Equal("K-2", (string)V(one.Single(), key));
            // POST to /false with three codes returns only the two that exist; K-9 is dropped.
            Assert.Equal(new[] { "K-1", "K-2" }, Values(await _app.Send(HttpMethod.Post, url + "/false", new[] { "K-1", "K-2", "K-9" }), key));

            // The single-row form and the list form of PUT both answer the updated row, whose key
            // is checked even when no field is sent.
            var updated = (await _app.Send(HttpMethod.Put, url + "/K-1", Row(key, "K-1", field, "changed"))).Single();
            Assert.Equal("K-1", (string)V(updated, key));
            var listUpdated = (await _app.Send(HttpMethod.Put, url, new[] { Row(key, "K-2", field, "changed too") })).Single();
            Assert.Equal("K-2", (string)V(listUpdated, key));
            if (field != null)
            {
                Assert.Equal("changed", (string)V(updated, field));
                Assert.NotNull((DateTime?)V(updated, "Updateddate"));
                Assert.NotNull((DateTime?)V(updated, "Createddate"));
                Assert.Equal("changed too", (string)V((await _app.Get(url + "/K-2")).Single(), field));
                // The pre-update copy of K-1 keeps the value first in history. The doubled braces
                // leave {0} and {1} for Count to bind.
                Assert.Equal(1, await Count($"SELECT count(*) FROM {master}histories WHERE {key} = {{0}} AND {field} = {{1}}", "K-1", "first"));
            }
            // Two updates give two history rows.
            Assert.Equal(2, await Count($"SELECT count(*) FROM {master}histories"));

            await Delete(api, master + "s");
            // Deleting the two rows adds two more history rows: 2 + 2 = 4.
            Assert.Equal(4, await Count($"SELECT count(*) FROM {master}histories"));
        }

        [Theory]
        [InlineData("ComponentMaster", "ItemCode")]
        [InlineData("CustomerMaster", "NewCustomerCode")]
        [InlineData("ItemMaster", "Itemcode")]
        [InlineData("ItemMasterRM", "Itemcode")]
        public async Task PutWhoseIdDiffersFromTheBodysKeyIsBadRequest(string api, string key)
        {
            // The body carries only the key K-2 against the route's K-1, so the 400 comes from
            // comparing the two keys.
            Assert.Equal(HttpStatusCode.BadRequest, await Status(HttpMethod.Put, $"/api/{api}/K-1", Row(key, "K-2")));
        }

        [Theory]
        [InlineData("ComponentMaster", "componentmaster", "ItemCode")]
        [InlineData("CustomerMaster", "customermaster", "NewCustomerCode")]
        [InlineData("ItemMaster", "itemmaster", "Itemcode")]
        [InlineData("ItemMasterRM", "itemmasterrm", "Itemcode")]
        public async Task PutOfAnUnknownKeyIsNotFound(string api, string master, string key)
        {
            await Clear(master + "s", master + "histories");
            // K-1 is seeded so that the table isn't empty and only K-404 is missing.
            await _app.Send(HttpMethod.Post, "/api/" + api, new[] { Row(key, "K-1") });
            // Route and body agree on K-404, so the 404 comes from the missing row.
            Assert.Equal(HttpStatusCode.NotFound, await Status(HttpMethod.Put, $"/api/{api}/K-404", Row(key, "K-404")));
            // A refused update writes no history row.
            Assert.Equal(0, await Count($"SELECT count(*) FROM {master}histories"));
        }

        // The primary key refuses a repeated or a missing key, with the fixed text alone, and the list keeps its one row.
        [Theory]
        [InlineData("ComponentMaster", "componentmasters", "ItemCode")]
        [InlineData("CTQMaster", "ctqmasters", "ItemcodeWithProcess")]
        [InlineData("CustomerMaster", "customermasters", "NewCustomerCode")]
        [InlineData("DummyMaster", "dummymasters", "LoaddaywithItemcode")]
        [InlineData("IndividualBatch", "individualbatches", "Partnumber")]
        [InlineData("ItemMaster", "itemmasters", "Itemcode")]
        [InlineData("ItemMasterRM", "itemmasterrms", "Itemcode")]
        public async Task PostOfARepeatedOrMissingKeyIsRefused(string api, string master, string key)
        {
            // Only the master table is truncated, because no history is counted in this test.
            await AppFactory.Sql("TRUNCATE " + master);
            string url = "/api/" + api;
            await _app.Send(HttpMethod.Post, url, new[] { Row(key, "K-1") });
            // Posting K-1 a second time breaks the primary key and must answer 500.
            var refused = await _app.Call(HttpMethod.Post, url, new[] { Row(key, "K-1") });
            Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
            Assert.Equal("Error inserting record", await refused.Content.ReadAsStringAsync()); // nothing of the exception
            // A null key also fails with 500. The final list still holds only K-1, so neither
            // failed insert added a row.
            Assert.Equal(HttpStatusCode.InternalServerError, await Status(HttpMethod.Post, url, new[] { Row(key, null) }));
            Assert.Equal(new[] { "K-1" }, Values(await _app.Get(url), key));
        }

        [Fact]
        public async Task AssemblyMasterLinesGetAnIdentityAndAreUpdatedByIt()
        {
            await Clear("assemblymasters", "assemblymasterhistories");
            // Both lines are sent with AssemblyIdentity 0. The answer must carry two distinct
            // positive identities, so the identity comes from the insert, not from the body.
            var posted = await _app.Send(HttpMethod.Post, "/api/AssemblyMaster", new[]
            {
                new { AssemblyIdentity = 0, AssemblyNumber = "ASM-1", Itemcode = "C-1", Qty = 2 },
                new { AssemblyIdentity = 0, AssemblyNumber = "ASM-2", Itemcode = "C-2", Qty = 4 },
            });
            var ids = posted.Select(r => (int)V(r, "AssemblyIdentity")).ToList();
            Assert.Equal(2, ids.Distinct().Count());
            Assert.All(ids, id => Assert.True(id > 0));

            Assert.Equal(new[] { "C-1", "C-2" }, Values(await _app.Get("/api/AssemblyMaster"), "Itemcode"));
            var line = (await _app.Get("/api/AssemblyMaster/ASM-1")).Single();
            Assert.Equal(2, (int)V(line, "Qty"));
            // POST to /true with two assembly numbers returns both lines.
            Assert.Equal(2, (await _app.Send(HttpMethod.Post, "/api/AssemblyMaster/true", new[] { "ASM-1", "ASM-2" })).Count());

            // The list PUT finds the line by the identity read from ASM-1 above and changes its
            // quantity from 2 to 5.
            var updated = (await _app.Send(HttpMethod.Put, "/api/AssemblyMaster", new[]
            {
                new { AssemblyIdentity = (int)V(line, "AssemblyIdentity"), AssemblyNumber = "ASM-1", Itemcode = "C-1", Qty = 5 },
            })).Single();
            Assert.Equal(5, (int)V(updated, "Qty"));
            Assert.NotNull((DateTime?)V(updated, "Updateddate"));
            Assert.Equal(5, (int)V((await _app.Get("/api/AssemblyMaster/ASM-1")).Single(), "Qty"));
            // History keeps the quantity-2 version under the same identity.
            Assert.Equal(1, await Count("SELECT count(*) FROM assemblymasterhistories WHERE assemblyidentity = {0} AND qty = 2", (int)V(line, "AssemblyIdentity")));

            await Delete("AssemblyMaster", "assemblymasters");
            // One update plus two deleted lines gives 1 + 2 = 3 history rows.
            Assert.Equal(3, await Count("SELECT count(*) FROM assemblymasterhistories"));
        }

        [Fact]
        public async Task CtqMasterIsReadByItemcodeAndProcess()
        {
            await Clear("ctqmasters", "ctqmasterhistories");
            var posted = await _app.Send(HttpMethod.Post, "/api/CTQMaster", new[]
            {
                new { ItemcodeWithProcess = "IT-1LASER", Itemcode = "IT-1", Process = "LASER", Dim1 = "10", Min1 = "9.9", Max1 = "10.1" },
                new { ItemcodeWithProcess = "IT-1BEND", Itemcode = "IT-1", Process = "BEND", Dim1 = "90", Min1 = "89", Max1 = "91" },
            });
            Assert.Equal(2, posted.Count());

            // Sorted, so BEND comes before LASER.
            Assert.Equal(new[] { "IT-1BEND", "IT-1LASER" }, Values(await _app.Get("/api/CTQMaster"), "ItemcodeWithProcess"));
            // The one-part route returns both processes of IT-1; the two-part route below narrows
            // to one process.
            Assert.Equal(2, (await _app.Get("/api/CTQMaster/IT-1")).Count());
            Assert.Equal("91", (string)V((await _app.Get("/api/CTQMaster/IT-1/BEND")).Single(), "Max1"));

            var updated = (await _app.Send(HttpMethod.Put, "/api/CTQMaster", new[]
            {
                new { ItemcodeWithProcess = "IT-1LASER", Itemcode = "IT-1", Process = "LASER", Dim1 = "10", Min1 = "9.9", Max1 = "10.2" },
            })).Single();
            Assert.Equal("10.2", (string)V(updated, "Max1"));
            Assert.Equal("10.2", (string)V((await _app.Get("/api/CTQMaster/IT-1/LASER")).Single(), "Max1"));
            // History keeps the LASER row with its old Max1 of 10.1.
            Assert.Equal(1, await Count("SELECT count(*) FROM ctqmasterhistories WHERE itemcodewithprocess = {0} AND max1 = {1}", "IT-1LASER", "10.1"));

            await Delete("CTQMaster", "ctqmasters");
            // One update plus two deleted rows gives 3 history rows.
            Assert.Equal(3, await Count("SELECT count(*) FROM ctqmasterhistories"));
        }

        [Fact]
        public async Task DummyMasterGetsItsPlanningLoadDay()
        {
            await Clear("dummymasters", "dummymasterhistories");
            var posted = await _app.Send(HttpMethod.Post, "/api/DummyMaster", new[]
            {
                new { LoaddaywithItemcode = "D12I-1", CustomerServiceLoadDay = "D12", ItemcodeforLoading = "I-1", DeliveryQty = 40 },
                new { LoaddaywithItemcode = "D12I-2", CustomerServiceLoadDay = "D12", ItemcodeforLoading = "I-2", DeliveryQty = 25 },
            });
            Assert.Equal(2, posted.Count());
            Assert.Equal(new[] { "D12I-1", "D12I-2" }, Values(await _app.Get("/api/DummyMaster"), "LoaddaywithItemcode"));
            // The two-part route selects by customer service load day and loading item code, D12
            // and I-2.
            Assert.Equal(25, (int)V((await _app.Get("/api/DummyMaster/D12/I-2")).Single(), "DeliveryQty"));

            // The posted D12I-1 row is sent back unchanged with P15 in the route. The answer
            // carries P15 as its PlanningLoadDay, and the one-part route then finds the row by
            // that value.
            var planned = (await _app.Send(HttpMethod.Put, "/api/DummyMaster/P15", new[] { posted.First(r => (string)V(r, "LoaddaywithItemcode") == "D12I-1") })).Single();
            Assert.Equal("P15", (string)V(planned, "PlanningLoadDay"));
            Assert.Equal(40, (int)V(planned, "DeliveryQty"));
            Assert.Equal("D12I-1", (string)V((await _app.Get("/api/DummyMaster/P15")).Single(), "LoaddaywithItemcode"));

            var updated = (await _app.Send(HttpMethod.Put, "/api/DummyMaster", new[]
            {
                new { LoaddaywithItemcode = "D12I-2", CustomerServiceLoadDay = "D12", ItemcodeforLoading = "I-2", DeliveryQty = 30 },
            })).Single();
            Assert.Equal(30, (int)V(updated, "DeliveryQty"));
            // Setting the planning load day also wrote history; the copy of D12I-1 from before it
            // has a null planning load day.
            Assert.Equal(1, await Count("SELECT count(*) FROM dummymasterhistories WHERE loaddaywithitemcode = {0} AND planningloadday IS NULL", "D12I-1"));
            // The list update of D12I-2 from 25 to 30 left the 25 version in history.
            Assert.Equal(1, await Count("SELECT count(*) FROM dummymasterhistories WHERE loaddaywithitemcode = {0} AND deliveryqty = 25", "D12I-2"));

            await Delete("DummyMaster", "dummymasters");
        }

        [Fact]
        public async Task IndividualBatchIsReadByPartnumber()
        {
            await Clear("individualbatches", "individualbatchhistories");
            var posted = await _app.Send(HttpMethod.Post, "/api/IndividualBatch", new[]
            {
                new { Partnumber = "P-1", IorB = "I" },
                new { Partnumber = "P-2", IorB = "B" },
            });
            Assert.Equal(2, posted.Count());
            Assert.Equal(new[] { "P-1", "P-2" }, Values(await _app.Get("/api/IndividualBatch"), "Partnumber"));
            Assert.Equal("B", (string)V((await _app.Get("/api/IndividualBatch/P-2")).Single(), "IorB"));

            // The list PUT finds P-2 by its part number and changes IorB from B to I.
            var updated = (await _app.Send(HttpMethod.Put, "/api/IndividualBatch", new[] { new { Partnumber = "P-2", IorB = "I" } })).Single();
            Assert.Equal("I", (string)V(updated, "IorB"));
            Assert.Equal("I", (string)V((await _app.Get("/api/IndividualBatch/P-2")).Single(), "IorB"));
            // History keeps the P-2 row with its old IorB value B.
            Assert.Equal(1, await Count("SELECT count(*) FROM individualbatchhistories WHERE partnumber = {0} AND iorb = {1}", "P-2", "B"));

            await Delete("IndividualBatch", "individualbatches");
        }
    }
}
