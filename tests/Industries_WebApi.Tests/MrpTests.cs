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
            var response = await _app.CreateClient().DeleteAsync("/api/MRPMaster");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("Success", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task MasterIsInsertedReadUpdatedAndCleared()
        {
            await ClearMaster();
            var day = new DateTime(2026, 3, 4);

            var inserted = await _app.Send(HttpMethod.Post, "/api/MRPMaster", new[] { Line("A1-5", "A1", 10, "5", day), Line("B1-5", "B1", 3, "5", day) });
            Assert.Equal(new[] { "A1-5", "B1-5" }, inserted.Select(r => (string)r["itemcodeWithLoadday"]).OrderBy(k => k));
            Assert.NotNull(inserted[0]["createddate"].Value<DateTime?>());

            var all = await _app.Get("/api/MRPMaster");
            Assert.Equal(2, all.Count());
            var a1 = (await _app.Get("/api/MRPMaster/A1")).Single();
            Assert.Equal(10, (int)a1["podeliveryQty"]);
            Assert.Equal(day, (DateTime)a1["mrpgeneratedDate"]);

            var updated = await _app.Send(HttpMethod.Put, "/api/MRPMaster/A1", new { ItemcodeWithLoadday = "A1-5", ItemcodeforLoading = "A1", PodeliveryQty = 12, LoadDay = "5", Modifiedby = "editor" });
            Assert.Equal(12, (int)updated.Single()["podeliveryQty"]);
            Assert.Equal("tester", (string)updated.Single()["createdby"]);
            var listUpdated = await _app.Send(HttpMethod.Put, "/api/MRPMaster", new[] { new { ItemcodeWithLoadday = "B1-5", ItemcodeforLoading = "B1", PodeliveryQty = 7, LoadDay = "5" } });
            Assert.Equal(7, (int)listUpdated.Single()["podeliveryQty"]);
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
            var response = await _app.CreateClient().PutAsync("/api/MRPMaster/" + route,
                new StringContent(new JObject { ["ItemcodeforLoading"] = body }.ToString(), System.Text.Encoding.UTF8, "application/json"));
            Assert.Equal(status, response.StatusCode);
        }
    }
}
