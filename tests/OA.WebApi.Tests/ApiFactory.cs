/*
 * Hosts the program in memory for the tests. Every database name gets its own SQLite file in a
 * temp folder that is new for each factory. It also provides helpers to insert a row, read a
 * single value, and get a client signed in with a bearer token. Rows can only go in after the host
 * has started, because the tables are created at startup; Insert forces that start. Disposing
 * clears the SQLite connection pools and then deletes the folder. A small extension class reads a
 * 200 JSON response and pulls one field out of every row in its data array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using Xunit;

namespace OA.WebApi.Tests
{
    /// <summary>
    /// The real program over HTTP, on fresh SQLite files in a temp folder.
    /// </summary>
    public class ApiFactory : WebApplicationFactory<Program>
    {
        /// <summary>
        /// Each name becomes a ConnectionStrings key. Program creates tables only for entities in
        /// the namespace of the same name, so a name must match such a namespace for its tables to
        /// exist.
        /// </summary>
        private static readonly string[] Databases = { "MelririaOffice", "MelririaSEM", "MelririaSEM35", "MelririaSEMLog", "MelririaSEMReport35", "MelririaNEx", "MelririaBrands", "MelririaCRM2013", "MelririaMobile", "TXCall", "TXClue", "SummaryData", "OOKFTalkInfo" };
        /// <summary>
        /// A fresh GUID per factory keeps test classes from sharing database files. Program creates
        /// the folder itself at startup through the Data Source path.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "oa-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// For example, SummaryData gives Data Source={folder}/SummaryData.db.
        /// </summary>
        private string ConnectionString(string db) => $"Data Source={Path.Combine(folder, db)}.db";

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Configuration sources added later win, so these keys replace connection strings of
            // the same name from the app's own settings; other keys stay as they are.
            builder.ConfigureAppConfiguration(config => config.AddInMemoryCollection(Databases.ToDictionary(db => "ConnectionStrings:" + db, ConnectionString)));
        }

        /// <summary>
        /// Inserts one row, its values as parameters.
        /// </summary>
        public void Insert(string db, string table, object row)
        {
            // Reading Server starts the host, and that runs Program's table creation. Without it
            // the first insert could hit a table that does not exist yet.
            _ = Server;
            var properties = row.GetType().GetProperties();
            using var connection = new SqliteConnection(ConnectionString(db));
            connection.Open();
            using var command = connection.CreateCommand();
            // The table and column names come from the property names and go straight into the
            // SQL; the values go in as parameters. For example, new { Name = "a", Id = 1 } gives
            // INSERT INTO [T] (Name,Id) VALUES (@Name,@Id).
            command.CommandText = $"INSERT INTO [{table}] ({string.Join(",", properties.Select(p => p.Name))}) VALUES ({string.Join(",", properties.Select(p => "@" + p.Name))})";
            foreach (var property in properties)
            {
                var value = property.GetValue(row);
                // A DateTime is stored as text with milliseconds, such as 09:30:00.000 after the
                // day; every other value is passed as it is.
                command.Parameters.AddWithValue("@" + property.Name, value is DateTime date ? date.ToString("yyyy-MM-dd HH:mm:ss.fff") : value);
            }
            command.ExecuteNonQuery();
        }

        public object Scalar(string db, string sql)
        {
            using var connection = new SqliteConnection(ConnectionString(db));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            // Gives the first column of the first row, or null when the query returns no rows.
            return command.ExecuteScalar();
        }

        /// <summary>
        /// A client signed in as a new user of the given department.
        /// </summary>
        public async Task<HttpClient> LoginAsync(int employeeId = 7, int struId = 29)
        {
            // The user name is built from both ids, for example user7-29. Calling again with the
            // same pair inserts a second row with the same name.
            var name = "user" + employeeId + "-" + struId;
            Insert("MelririaOffice", "ViewLGZSystemUserStructureInfo", new { Name = name, Password = "pw", EmployeeID = employeeId, StruId = struId });
            var client = CreateClient();
            var response = await client.PostAsync("api/v1/Auth/Login", Json(new { username = name, password = "pw" }));
            // The raw response body becomes the bearer token, so this relies on the login endpoint
            // answering with just the token string.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await response.Content.ReadAsStringAsync());
            return client;
        }

        public static StringContent Json(object body) => new StringContent(JObject.FromObject(body).ToString(), Encoding.UTF8, "application/json");

        /// <summary>
        /// The base class stops the host first. ClearAllPools then closes the pooled connections
        /// that keep the .db files open, so the delete can remove them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            SqliteConnection.ClearAllPools();
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }

    public static class HttpClientExtensions
    {
        public static async Task<JObject> GetJsonAsync(this HttpClient client, string url)
        {
            var response = await client.GetAsync(url);
            // The status is asserted before parsing, so a failing call shows up as a status
            // mismatch rather than as a JSON parse error.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// The values of one field over the rows in data.
        /// </summary>
        public static List<string> Values(this JObject result, string field) => result["data"].Select(row => (string)row[field]).ToList();
    }
}
