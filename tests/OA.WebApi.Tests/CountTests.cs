/*
 * Integration tests for the count endpoints. Each test writes rows straight into the source
 * tables, signs in, and compares the grouped counts, rendered as key=count pairs. The boundary
 * rows show that a range runs from the first second of the start day through the last second of
 * the end day. Some endpoints cut their grouped rows to a page and report the number of groups as
 * the total; the plain list endpoints report the total of all rows. One test downloads the daily
 * counts as .xlsx and reads the file back with NPOI.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NPOI.XSSF.UserModel;
using Xunit;

namespace OA.WebApi.Tests
{
    /// <summary>
    /// Customer-service and lead counts, and the daily Excel download.
    /// </summary>
    public class CountTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test gets its own
        /// factory and its own database files, and Dispose deletes them.
        /// </summary>
        private readonly ApiFactory factory = new ApiFactory();

        public void Dispose() => factory.Dispose();

        /// <summary>
        /// Each tuple becomes a row with AddTime, NexName, MediaName, BrandId and BrandName, where
        /// the name is B followed by the id; for example, brand 3 gives B3.
        /// </summary>
        private void Rows(string db, string table, params (string time, string nex, string media, long brand)[] rows)
        {
            foreach (var (time, nex, media, brand) in rows)
            {
                factory.Insert(db, table, new { AddTime = DateTime.Parse(time), NexName = nex, MediaName = media, BrandId = brand, BrandName = "B" + brand });
            }
        }

        /// <summary>
        /// Renders the data array as key=count pairs separated by spaces. Json.NET turns ISO date
        /// strings into Date tokens, so such a key is formatted back to yyyy-MM-dd, while any other
        /// key is taken as text.
        /// </summary>
        private static string Pairs(JObject result, string key) => string.Join(" ", result["data"].Select(row => $"{(row[key].Type == JTokenType.Date ? ((DateTime)row[key]).ToString("yyyy-MM-dd") : (string)row[key])}={(int)row["count"]}"));

        [Fact]
        public async Task KfSummary_CountsTheDateRangeByDateHourNexMediaAndBrand()
        {
            // The first row is one second before the range and the last row is at midnight just
            // after it. Those two stay out, which leaves two rows on each day, at 00:00 and 09:30
            // on the start day and at 09:10 and 23:59 on the end day.
            Rows("SummaryData", "KfBrandNexInfo", ("2024-04-30 23:59:59", "N1", "M1", 1), ("2024-05-01 00:00:00", "N1", "M1", 1), ("2024-05-01 09:30:00", "N2", "M2", 2),
                ("2024-05-02 09:10:00", "N1", "M1", 3), ("2024-05-02 23:59:00", "N1", "M2", 1), ("2024-05-03 00:00:00", "N2", "M1", 2));
            var client = await factory.LoginAsync();
            const string url = "api/v1/KfSummary/{0}?StartDate=2024-05-01&EndDate=2024-05-02&PageSize=2&PageNo={1}";
            Assert.Equal("2024-05-01=2 2024-05-02=2", Pairs(await client.GetJsonAsync(string.Format(url, "GetDateCount", 1)), "date"));
            // The in-range hours are 0, 9 (two rows) and 23. All three groups come back even
            // though PageSize=2, so this count is not cut to a page.
            Assert.Equal("0=1 9=2 23=1", Pairs(await client.GetJsonAsync(string.Format(url, "GetHourCount", 1)), "hour"));
            Assert.Equal("N1=3 N2=1", Pairs(await client.GetJsonAsync(string.Format(url, "GetNexCount", 1)), "nexName"));
            Assert.Equal("M1=2 M2=2", Pairs(await client.GetJsonAsync(string.Format(url, "GetMediaCount", 1)), "mediaName"));
            // The brands in range are 1 (two rows), 2 and 3. Page 2 of size 2 therefore holds only
            // B3, and the total is the 3 brand groups.
            var brands = await client.GetJsonAsync(string.Format(url, "GetBrandCount", 2));
            Assert.Equal("B3=1", Pairs(brands, "brandName"));
            Assert.Equal(3, (int)brands["pagination"]["total"]);
            Assert.Equal(new[] { "品牌ID", "品牌名称", "咨询量" }, (await client.GetJsonAsync("api/v1/KfSummary/BrandColunms")).Values("title"));
            // Without a range, the plain list counts all six rows, including the two outside the
            // range.
            Assert.Equal(6, (int)(await client.GetJsonAsync("api/v1/KfSummary"))["pagination"]["total"]);
        }

        [Fact]
        public async Task KfSummary_DownDateCountIsAnXlsxWithTheDailyColumnsAndRows()
        {
            // There are two rows on the first day, none on the second and one on the third, and
            // the sheet shows no row for the empty day.
            Rows("SummaryData", "KfBrandNexInfo", ("2024-05-01 08:00:00", "N1", "M1", 1), ("2024-05-01 10:00:00", "N1", "M1", 1), ("2024-05-03 10:00:00", "N1", "M1", 1));
            var client = await factory.LoginAsync();
            var response = await client.GetAsync("api/v1/KfSummary/DownDateCount?StartDate=2024-05-01&EndDate=2024-05-03");
            Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", response.Content.Headers.ContentType.MediaType);
            // FileNameStar is the encoded form of the name, the form that can carry the Chinese
            // characters.
            Assert.Equal("每天客服统计.xlsx", response.Content.Headers.ContentDisposition.FileNameStar);
            var sheet = new XSSFWorkbook(await response.Content.ReadAsStreamAsync()).GetSheetAt(0);
            // Every sheet row is joined with | so the head row and the body rows can be compared
            // as plain strings.
            var table = Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => string.Join("|", sheet.GetRow(r).Cells.Select(c => c.ToString())));
            Assert.Equal(new[] { "日期|咨询量", "2024-05-01|2", "2024-05-03|1" }, table);
        }

        [Fact]
        public async Task LeadCounts_CountFeedbackTrackingIdsLeadsAndChatsInTheDateRange()
        {
            // The first row lies before the range. That leaves two rows in hour 8 of the start
            // day, both brand 5 and media M1, with nex N1 and N2, and one row at 17:00 on the end
            // day with N2, M2 and brand 6. Those three rows give every count below.
            Rows("TXClue", "ViewV6OA5MFCClueOutInfo", ("2024-06-09 23:00:00", "N1", "M1", 1), ("2024-06-10 08:05:00", "N1", "M1", 5), ("2024-06-10 08:55:00", "N2", "M1", 5),
                ("2024-06-11 17:00:00", "N2", "M2", 6));
            // Inside the range, tx1 has two rows on the start day and one on the end day, and tx2
            // has one. The tx1 row at midnight after the range stays out. Counts are grouped by id
            // and day, which gives three groups.
            foreach (var (txId, time) in new[] { ("tx1", "2024-06-10 08:00"), ("tx1", "2024-06-10 20:00"), ("tx2", "2024-06-10 09:00"), ("tx1", "2024-06-11 09:00"), ("tx1", "2024-06-12 00:00") })
            {
                factory.Insert("TXClue", "ViewV6OA5MFCClueOutTxIDInfo", new { TxID = txId, AddTime = DateTime.Parse(time) });
            }
            // Both tables get the same four times. Two fall on the start day, one on the end day,
            // and one on the following day outside the range.
            foreach (var time in new[] { "2024-06-10 01:00", "2024-06-10 22:00", "2024-06-11 10:00", "2024-06-12 10:00" })
            {
                factory.Insert("TXCall", "ClueInfoInfo", new { AddTime = DateTime.Parse(time) });
                factory.Insert("OOKFTalkInfo", "EasyliaoTalkListInfo", new { AddTime = DateTime.Parse(time) });
            }
            var client = await factory.LoginAsync();
            const string range = "?StartDate=2024-06-10&EndDate=2024-06-11";
            Assert.Equal("8=2 17=1", Pairs(await client.GetJsonAsync("api/v1/ClueOutFeeback/GetHourCount" + range), "hour"));
            Assert.Equal("2024-06-10=2 2024-06-11=1", Pairs(await client.GetJsonAsync("api/v1/ClueOutFeeback/GetDateCount" + range), "date"));
            Assert.Equal("N1=1 N2=2", Pairs(await client.GetJsonAsync("api/v1/ClueOutFeeback/GetNexCount" + range), "nexName"));
            Assert.Equal("M1=2 M2=1", Pairs(await client.GetJsonAsync("api/v1/ClueOutFeeback/GetMediaCount" + range), "mediaName"));
            Assert.Equal("B5=2 B6=1", Pairs(await client.GetJsonAsync("api/v1/ClueOutFeeback/GetBrandCount" + range), "brandName"));
            Assert.Equal(new[] { "时段", "反馈数" }, (await client.GetJsonAsync("api/v1/ClueOutFeeback/HourColunms")).Values("title"));
            var tracking = await client.GetJsonAsync("api/v1/ClueOutTxID/GetDayCount" + range);
            Assert.Equal("tx1=2 tx1=1 tx2=1", Pairs(tracking, "txID"));
            Assert.Equal(3, (int)tracking["pagination"]["total"]);
            // The leads form two day groups, so page 2 of size 1 shows only the end day while the
            // total stays 2.
            var leads = await client.GetJsonAsync("api/v1/ClueInfo/GetDayCount" + range + "&PageSize=1&PageNo=2");
            Assert.Equal("2024-06-11=1", Pairs(leads, "date"));
            Assert.Equal(2, (int)leads["pagination"]["total"]);
            Assert.Equal("2024-06-10=2 2024-06-11=1", Pairs(await client.GetJsonAsync("api/v1/EasyliaoTalk/GetDayCount" + range), "date"));
            // With no range the plain list counts all four rows.
            Assert.Equal(4, (int)(await client.GetJsonAsync("api/v1/ClueInfo"))["pagination"]["total"]);
        }
    }
}
