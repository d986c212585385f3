/*
 * Tests the day-report and keyword-summary endpoints by seeding report and search rows straight
 * into the databases through ApiFactory. The tests then check the rows, the sums, the order and
 * the pagination totals in the JSON. Search fills one search row and derives its plan, unit and
 * click values from its arguments, so the expected ids and sums can be worked out by hand. Each
 * test builds its own factory and disposes it afterwards.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace OA.WebApi.Tests
{
    /// <summary>
    /// Day reports and keyword summary.
    /// </summary>
    public class ReportTests : IDisposable
    {
        private readonly ApiFactory factory = new ApiFactory();

        public void Dispose() => factory.Dispose();

        /// <summary>
        /// PlanId and UnitId are the account plus 10 and plus 20, and Click uses integer division,
        /// so an impression of 30 gives 3 clicks.
        /// </summary>
        private void Search(int day, long account, string keyword, string query, int impression, decimal cost) =>
            factory.Insert("SummaryData", "SearchDayInfo", new { Date = new DateTime(2026, 5, day), AccountId = account, PlanId = account + 10, UnitId = account + 20, Keyword = keyword, Query = query, Impression = impression, Click = impression / 10, Cost = cost });

        [Fact]
        public async Task DayReports_ReturnTheRowsOfTheRangeAndIdsNewestFirst()
        {
            var client = await factory.LoginAsync();
            foreach (var day in new[] { 1, 2, 3, 4 })
            {
                foreach (var account in new[] { 1L, 2L })
                {
                    // Impression equals the day number, so the impression value shows which day a
                    // row came from.
                    var row = new { Date = new DateTime(2026, 5, day), AccountId = account, Impression = day, Click = 1, Cost = 1.5m };
                    // For account 2 this gives plan 12, unit 22 and keyword or idea 32, the ids
                    // that the report filters below use.
                    long plan = account + 10, unit = account + 20, id = account + 30;
                    factory.Insert("MelririaSEMReport35", "AccountDayInfo", row);
                    factory.Insert("MelririaSEMReport35", "PlanDayInfo", new { row.Date, row.AccountId, row.Impression, row.Click, row.Cost, PlanId = plan });
                    factory.Insert("MelririaSEMReport35", "UnitDayInfo", new { row.Date, row.AccountId, row.Impression, row.Click, row.Cost, PlanId = plan, UnitId = unit });
                    factory.Insert("MelririaSEMReport35", "WordDayInfo", new { row.Date, row.AccountId, row.Impression, row.Click, row.Cost, PlanId = plan, UnitId = unit, KeywordId = id });
                    factory.Insert("MelririaSEMReport35", "IdeaDayInfo", new { row.Date, row.AccountId, row.Impression, row.Click, row.Cost, PlanId = plan, UnitId = unit, IdeaId = id });
                    factory.Insert("MelririaSEMReport35", "QueryDayInfo", new { row.Date, row.AccountId, row.Impression, row.Click, row.Cost, PlanId = plan, UnitId = unit, KeywordId = id });
                }
            }
            var reports = new[] { "AccountDayReport/AccountDayReport?AccountId=2", "PlanDayReport/GetPlanDayReport?PlanId=12", "UnitDayReport/UnitDayReport?UnitId=22",
                "WordDayReport/WordDayReport?KeywordId=32", "IdeaDayReport?IdeaId=32", "QueryDayReport?PlanId=12&KeywordId=32" };
            foreach (var report in reports)
            {
                // The range covers days 2 and 3, so each filter for account 2's ids must return
                // two rows: day 3 and then day 2.
                var result = await client.GetJsonAsync($"api/v1/{report}&StartDate=2026-05-02&EndDate=2026-05-03");
                Assert.Equal(new[] { "3", "2" }, result.Values("impression"));
                Assert.Equal(new[] { "2", "2" }, result.Values("accountId"));
                Assert.Equal(2, (int)result["pagination"]["total"]);
            }
            // With no filter, all 8 rows are listed newest first. Page 2 of size 3 holds rows 4 to
            // 6: one row from day 3 and two from day 2.
            var page = await client.GetJsonAsync("api/v1/AccountDayReport/AccountDayReport?PageNo=2&PageSize=3");
            Assert.Equal(new[] { "3", "2", "2" }, page.Values("impression"));
            Assert.Equal(8, (int)page["pagination"]["total"]);
        }

        [Fact]
        public async Task KeywordSummary_GroupsSumsAndCountsEachReportWithItsColumns()
        {
            var client = await factory.LoginAsync();
            Search(1, 1, "shoes", "red shoes", 100, 1.5m);
            Search(1, 1, "shoes", "cheap shoes", 50, 0.5m);
            Search(1, 2, "bags", "red bags", 30, 2.25m);
            Search(2, 1, "shoes", "red shoes", 200, 3m);
            Search(2, 2, "bags", "red bags", 60, 4.5m);
            // The keyword table is separate from the search rows and only feeds GetKeywordSearch.
            factory.Insert("MelririaSEM", "KeywordInfo", new { Keyword = "red shoes" });
            factory.Insert("MelririaSEM", "KeywordInfo", new { Keyword = "bags" });
            // The expected orders match a descending cost for the summed reports. For the two
            // "Water" reports, which are per day, they match the newest date first and then the
            // higher cost. For example, bags sums to 30+60=90 and 2.25+4.5=6.75, and shoes sums to
            // 100+50+200=350 and 1.5+0.5+3=5.
            var expected = new (string report, string keys, string impressions, string costs)[]
            {
                ("Keyword", "bags,shoes", "90,350", "6.75,5"),
                ("Query", "red bags,red shoes,cheap shoes", "90,300,50", "6.75,4.5,0.5"),
                ("Account", "2,1", "90,350", "6.75,5"),
                ("Plan", "12,11", "90,350", "6.75,5"),
                ("Unit", "22,21", "90,350", "6.75,5"),
                ("KeywordWater", "bags,shoes,bags,shoes", "60,200,30,150", "4.5,3,2.25,2"),
                ("KeywordQueryWater", "red bags,red shoes,red bags,red shoes,cheap shoes", "60,200,30,100,50", "4.5,3,2.25,1.5,0.5"),
            };
            foreach (var (report, keys, impressions, costs) in expected)
            {
                var result = await client.GetJsonAsync($"api/v1/KeywordSummary/Get{report}?StartDate=2026-05-01&EndDate=2026-05-02");
                var columns = (await client.GetJsonAsync($"api/v1/KeywordSummary/{report}Colunms")).Values("dataIndex");
                // Takes the first column other than "date" as the grouping key, such as "keyword"
                // or "accountId".
                var key = columns.First(c => c != "date");
                Assert.Equal(keys, string.Join(",", result.Values(key)));
                Assert.Equal(impressions, string.Join(",", result.Values("impression")));
                Assert.Equal(costs, string.Join(",", result.Values("cost")));
                Assert.Equal(keys.Split(',').Length, (int)result["pagination"]["total"]);
                // The first data row must have exactly the listed columns, in the same order.
                Assert.Equal(columns, ((JObject)result["data"][0]).Properties().Select(p => p.Name));
            }
            // KeywordWater has 4 rows, so page 2 of size 3 holds only the fourth row, shoes on day
            // 1 with 150.
            var second = await client.GetJsonAsync("api/v1/KeywordSummary/GetKeywordWater?StartDate=2026-05-01&EndDate=2026-05-02&PageNo=2&PageSize=3");
            Assert.Equal(new[] { "150" }, second.Values("impression"));
            Assert.Equal(4, (int)second["pagination"]["total"]);
            // Searches only the keyword table: "shoe" matches "red shoes" but not "bags".
            Assert.Equal(new[] { "red shoes" }, (await client.GetJsonAsync("api/v1/KeywordSummary/GetKeywordSearch?keyword=shoe")).Values("keyword"));
            // The total counts all five search rows.
            Assert.Equal(5, (int)(await client.GetJsonAsync("api/v1/KeywordSummary?PageSize=2"))["pagination"]["total"]);
        }

        [Fact]
        public async Task DateRange_TakesBothEndDaysAndNothingOutside()
        {
            var client = await factory.LoginAsync();
            foreach (var day in new[] { 1, 2, 4, 5 })
            {
                // Impression is the day number times ten, so days 2 and 4 give 20 and 40, and the
                // range sum is 60.
                Search(day, 1, "shoes", "red shoes", day * 10, day);
                factory.Insert("MelririaSEMReport35", "AccountDayInfo", new { Date = new DateTime(2026, 5, day), AccountId = 1, Impression = day * 10, Click = 1, Cost = 1m });
            }
            var keyword = await client.GetJsonAsync("api/v1/KeywordSummary/GetKeyword?StartDate=2026-05-02&EndDate=2026-05-04");
            Assert.Equal(new[] { "60" }, keyword.Values("impression"));
            var water = await client.GetJsonAsync("api/v1/KeywordSummary/GetKeywordWater?StartDate=2026-05-02&EndDate=2026-05-04");
            Assert.Equal(new[] { "40", "20" }, water.Values("impression"));
            var account = await client.GetJsonAsync("api/v1/AccountDayReport/AccountDayReport?StartDate=2026-05-02&EndDate=2026-05-04");
            Assert.Equal(new[] { "40", "20" }, account.Values("impression"));
            // With no end date, the rows from day 4 onward count: 40+50=90.
            var from = await client.GetJsonAsync("api/v1/KeywordSummary/GetKeyword?StartDate=2026-05-04");
            Assert.Equal(new[] { "90" }, from.Values("impression"));
            // No rows exist for day 3, so the data is empty and the total is 0.
            var empty = await client.GetJsonAsync("api/v1/KeywordSummary/GetAccount?StartDate=2026-05-03&EndDate=2026-05-03");
            Assert.Empty(empty["data"]);
            Assert.Equal(0, (int)empty["pagination"]["total"]);
        }
    }
}
