/*
 * Hosts the program for the tests against a separate test database and a temporary file folder,
 * and offers helpers that run SQL and call its endpoints. The static part runs once, before any
 * host is built: it finds the solution folder, settles the connection string, publishes it as an
 * environment variable and runs the database start script. Each instance then gives the host its
 * own folder as FileServerPath.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Npgsql;
using Xunit;

namespace Industries_WebApi.Tests
{
    /// <summary>
    /// The program as it starts, over a database of its own on the SQL Server stand-in (started and
    /// loaded once; the tests empty the tables they use, so the program's own database is left alone),
    /// with FileServerPath pointed at a fresh folder.
    /// </summary>
    public class AppFactory : WebApplicationFactory<Program>
    {
        /// <summary>
        /// Must stay above ConnectionString, because static initializers run in text order and
        /// ConnectionString reads a file under Root.
        /// </summary>
        public static readonly string Root = FindRoot();
        /// <summary>
        /// An environment value is used as given; otherwise the appsettings string is used with
        /// Database=IndustriesDB turned into Database=IndustriesDBTests.
        /// </summary>
        public static readonly string ConnectionString = Environment.GetEnvironmentVariable("ConnectionStrings__IndustriesDBConnection")
            ?? ((string)JObject.Parse(File.ReadAllText(Path.Combine(Root, "src/appsettings.json")))["ConnectionStrings"]["IndustriesDBConnection"]).Replace("Database=IndustriesDB", "Database=IndustriesDBTests");
        public readonly string Files = Directory.CreateTempSubdirectory("files").FullName + "/";

        static AppFactory()
        {
            // The double underscore maps to the ConnectionStrings section, so the host that the
            // tests build reads this database.
            Environment.SetEnvironmentVariable("ConnectionStrings__IndustriesDBConnection", ConnectionString);
            var start = Process.Start(new ProcessStartInfo("bash", Path.Combine(Root, "stubs/SqlServer/start")));
            start.WaitForExit();
            // Throwing from a static constructor makes every later use of AppFactory fail with a
            // TypeInitializationException.
            if (start.ExitCode != 0)
            {
                throw new InvalidOperationException("stubs/SqlServer/start failed");
            }
        }

        private static string FindRoot()
        {
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Industries_WebApi.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            Directory.CreateDirectory(Files + "Itemcode");
            Directory.CreateDirectory(Files + "PO");
            builder.ConfigureAppConfiguration(config => config.AddInMemoryCollection(new Dictionary<string, string> { ["FileServerPath"] = Files }));
        }

        /// <summary>Runs SQL on the database; {0}, {1}, ... stand for the values.</summary>
        public static async Task Sql(string sql, params object[] values)
        {
            // For example, Sql("... VALUES ({0}, {1})", "x", null) runs "... VALUES (@p0, @p1)"
            // with p0 = "x" and p1 bound as DBNull.Value.
            await using var connection = new NpgsqlConnection(ConnectionString);
            await connection.OpenAsync();
            await using var command = new NpgsqlCommand(Placeholders(sql, values.Length), connection);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            await command.ExecuteNonQueryAsync();
        }

        private static string Placeholders(string sql, int count)
        {
            var names = new object[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = "@p" + i;
            }
            // Because string.Format fills the placeholders, literal braces in the SQL must be
            // doubled.
            return string.Format(sql, names);
        }

        public async Task<JToken> Get(string url) => await Read(await CreateClient().GetAsync(url));

        public async Task<JToken> Send(HttpMethod method, string url, object body) => await Read(await Call(method, url, body));

        // The response as it comes, whatever its status.
        public async Task<HttpResponseMessage> Call(HttpMethod method, string url, object body) =>
            await CreateClient().SendAsync(new HttpRequestMessage(method, url)
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            });

        private static async Task<JToken> Read(HttpResponseMessage response)
        {
            string text = await response.Content.ReadAsStringAsync();
            // Fails the test on a non-success status, with the code and body in the message, e.g.
            // "500: ..."; an empty body gives null.
            Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode}: {text}");
            return text.Length == 0 ? null : JToken.Parse(text);
        }
    }

    /// <summary>
    /// xUnit shares one AppFactory across the collection and runs its tests one after another,
    /// which the table truncations rely on.
    /// </summary>
    [CollectionDefinition("db")]
    public class DbCollection : ICollectionFixture<AppFactory>
    {
    }
}
