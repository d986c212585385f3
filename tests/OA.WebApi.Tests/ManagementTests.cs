/*
 * Tests the account, plan, rebate, error-account and history endpoints of the v1 API. Each test
 * seeds rows through ApiFactory or by posting to the API, then checks both the JSON answers and
 * the rows left in the databases. A test logs in first and stores the client in a field, because
 * the Get helper reads that field. EditEach sends a list of edit calls against row 1 and reads
 * every named column back through Cell. xUnit builds a new instance for each test, so every test
 * gets its own factory and disposes it afterwards.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace OA.WebApi.Tests
{
    /// <summary>
    /// Account and plan management.
    /// </summary>
    public class ManagementTests : IDisposable
    {
        /// <summary>
        /// A new factory is created for each test instance, so data seeded in one test never
        /// reaches another.
        /// </summary>
        private readonly ApiFactory factory = new ApiFactory();

        /// <summary>
        /// Each test assigns this before it calls Get; Get would fail on a null client if a test
        /// skipped the login.
        /// </summary>
        private HttpClient client;

        public void Dispose() => factory.Dispose();

        /// <summary>
        /// Callers pass only the part after "api/v1/", for example "ErrorAccount?AccountId=1".
        /// </summary>
        private Task<JObject> Get(string url) => client.GetJsonAsync("api/v1/" + url);

        /// <summary>
        /// Reads one scalar and formats it with the invariant culture, so a decimal such as 12.5
        /// compares as "12.5" whatever the machine locale is.
        /// </summary>
        private string Cell(string db, string sql) => Convert.ToString(factory.Scalar(db, sql), CultureInfo.InvariantCulture);

        /// <summary>
        /// Each edit ("Action?Field=value") on row 1 must set the row's fields.
        /// </summary>
        private async Task EditEach(string controller, string table, string key, string[] edits)
        {
            foreach (var edit in edits)
            {
                // The key is appended with "&", so every edit string must already contain a "?"
                // query. For example, "EditRemark?Remark=r" becomes
                // "SEMPlanNew/EditRemark?Remark=r&PlanId=1".
                Assert.True((bool)(await Get($"{controller}/{edit}&{key}=1"))["success"], edit);
                // Checks every field in the query, so "EditClassAndGroup?ClassId=4&GroupId=5"
                // verifies both ClassId and GroupId.
                foreach (var pair in edit.Split('?')[1].Split('&'))
                {
                    // The expected value is the raw query text and the column name goes straight
                    // into the SQL, so each field name must match a column of the table or view.
                    Assert.Equal(pair.Split('=')[1], Cell("MelririaSEM35", $"SELECT {pair.Split('=')[0]} FROM {table} WHERE {key} = 1"));
                }
            }
        }

        [Fact]
        public async Task AccountApiAuthAgent_AddsListsAndEdits()
        {
            client = await factory.LoginAsync();
            await client.PostAsync("api/v1/AccountApiAuthAgent/AddMccZh", ApiFactory.Json(new { username = "agentA", appId = "a1", bceUser = "b1" }));
            await client.PostAsync("api/v1/AccountApiAuthAgent/AddMccZh", ApiFactory.Json(new { username = "agentB", appId = "a2" }));
            // The list comes back newest first, so agentB, added second, leads.
            Assert.Equal(new[] { "agentB", "agentA" }, (await Get("AccountApiAuthAgent/GetAccountApiAuthAgent")).Values("username"));
            // agentId 1 is agentA, the first agent added, which this call renames to agentC and
            // gives a token.
            var edited = await client.PostAsync("api/v1/AccountApiAuthAgent/EditMccZh", ApiFactory.Json(new { agentId = 1, username = "agentC", token = "t" }));
            Assert.True((bool)JObject.Parse(await edited.Content.ReadAsStringAsync())["success"]);
            Assert.Equal(new[] { "t" }, (await Get("AccountApiAuthAgent/GetAccountApiAuthAgent?Username=agentC")).Values("token"));
        }

        [Fact]
        public async Task AccountBrandHistory_ListsAndChangesTheBrandWithALogEntry()
        {
            // The login arguments show up in the employee name "user8-29" that the list expects.
            client = await factory.LoginAsync(8, 29);
            await Get("AccountBrandHistory/InsertAccountBrandHistory?AccountId=40&BrandId=5&NexId=2");
            await Get("AccountBrandHistory/InsertAccountBrandHistory?AccountId=41&BrandId=6&NexId=2");
            // Both rows share NexId 2 and are listed newest first.
            Assert.Equal(new[] { "41", "40" }, (await Get("AccountBrandHistory?NexId=2")).Values("accountId"));
            Assert.Equal(new[] { "user8-29" }, (await Get("AccountBrandHistory?AccountId=40")).Values("empolyeeName"));
            // The log row is keyed by the account id 40 in OperationId, and its message holds the
            // brand id 5 joined to the editor's EmployeeId 8.
            Assert.Equal("修改品牌为为5|8", Cell("MelririaSEMLog", "SELECT OperationMsg || '|' || EmployeeId FROM AccountLogInfo WHERE OperationId = 40"));
        }

        [Fact]
        public async Task AccountRebate_ListsAndSumsByBrandAndByAccountWithinTheDates()
        {
            client = await factory.LoginAsync();
            // RebateCost is always a tenth of cost, which gives the 3.55 expected for the brand
            // sum.
            void Row(int day, int brand, long account, long flow, decimal percent, long impression, decimal cost) => factory.Insert("MelririaSEM35", "AccountRebateInfo",
                new { ADate = new DateTime(2024, 3, day), BrandId = brand, AccountId = account, SecondFlowId = flow, Percent = percent, Impression = impression, Cost = cost, RebateCost = cost / 10 });
            Row(1, 1, 11, 0, 0.5m, 100, 10.5m);
            Row(2, 1, 11, 0, 0.5m, 200, 20m);
            Row(2, 1, 12, 7, 0.3m, 50, 5m);
            Row(3, 2, 21, 7, 0.5m, 1000, 100m);
            // Account 12 is filtered out, which leaves three rows: two for account 11 and one for
            // account 21. A page size of 2 keeps the two newest, 21 on day 3 and then 11 on day 2.
            var detail = await Get("AccountRebate?BrandIds=1,2&AccountIds=11,21&PageSize=2");
            Assert.Equal(new[] { "21", "11" }, detail.Values("accountId"));
            Assert.Equal(3, (int)detail["pagination"]["total"]);
            // Only accounts 12 and 21 have flow 7, and only 21 has percent 0.5.
            Assert.Equal(new[] { "21" }, (await Get("AccountRebate?SecondFlowId=7&Percent=0.5")).Values("accountId"));
            // Brand 1 on days 1 and 2 sums to an impression of 100+200+50=350, a cost of
            // 10.5+20+5=35.5 and a rebate of 3.55. Brand 2 falls on day 3 and is outside the
            // range.
            var brand = (await Get("AccountRebate/Brand?StartDate=2024-03-01&EndDate=2024-03-02"))["data"].Single();
            Assert.Equal("1|350|35.5|3.55", $"{brand["brandId"]}|{brand["impression"]}|{brand["cost"]}|{brand["rebateCost"]}");
            // With no end date, the three rows from day 2 onward count, and page 2 of size 2 holds
            // only the single remaining row.
            var account = await Get("AccountRebate/Account?StartDate=2024-03-02&PageSize=2&PageNo=2");
            Assert.Equal(new[] { "1000" }, account.Values("impression"));
            Assert.Equal(3, (int)account["pagination"]["total"]);
            Assert.Equal(new[] { "accountId", "accountName", "brandId", "impression", "cost", "rebateCost" }, (await Get("AccountRebate/AccountColunms")).Values("dataIndex"));
        }

        [Fact]
        public async Task SEMPlanNew_ListsAndEachEditChangesThePlanAndLogsItsEditor()
        {
            client = await factory.LoginAsync(9, 29);
            // Plan "alpha" is inserted first and becomes PlanId 1, the row that EditEach edits.
            await client.PostAsync("api/v1/SEMPlanNew", ApiFactory.Json(new { accountId = 50, planName = "alpha" }));
            await client.PostAsync("api/v1/SEMPlanNew", ApiFactory.Json(new { accountId = 51, planName = "beta" }));
            // The name filter matches a substring: "et" is in "beta" but not in "alpha".
            Assert.Equal(new[] { "beta" }, (await Get("SEMPlanNew?PlanName=et")).Values("planName"));
            var edits = new[] { "EditApiBudget?ApiBudget=12.5", "EditPlanFeedType?PlanFeedType=2", "EditPlanInfo?PlanName=gamma", "SetEmployee?EmployeeId=3", "EditRemark?Remark=r",
                "EditApiCampaignId?ApiCampaignId=99", "EditClassAndGroup?ClassId=4&GroupId=5", "EditDemandType?DemandType=6", "EditPlanJzType?PlanJzType=7", "EditPlanJzGrape?PlanJzGrape=8",
                "EditJzArea?JzArea=north", "EditPlanShowUse?PlanShowUse=9", "EditNexId?NexId=10", "EditPlanShowTerminal?PlanShowTerminal=11", "EditBrandId?BrandId=12", "EditPlanXgType?PlanXgType=13" };
            // The view must show each of the 16 edits on plan 1 right after its call.
            await EditEach("SEMPlanNew", "ViewOA5MJEPlanInfo", "PlanId", edits);
            Assert.Equal("删除成功", (string)(await Get("SEMPlanNew/IsDelete?PlanId=1"))["message"]);
            Assert.Equal("1", Cell("MelririaSEM35", "SELECT IsDelete FROM ViewOA5MJEPlanInfo WHERE PlanId = 1"));
            // An edit on a plan that does not exist returns success false.
            Assert.False((bool)(await Get("SEMPlanNew/EditRemark?PlanId=99&Remark=x"))["success"]);
            // 16 edits plus the delete give 17 log rows, each of which must record plan 1 and
            // employee 9. The failed edit on plan 99 adds none.
            Assert.Equal("17|17", Cell("MelririaSEMLog", "SELECT COUNT(*) || '|' || SUM(OperationId = 1 AND EmployeeId = 9 AND EmployeeName = 'user9-29') FROM PlanLogInfo"));
        }

        [Fact]
        public async Task SEMAccountNew_ListsAndEachEditChangesTheAccountAndLogsItsEditor()
        {
            client = await factory.LoginAsync(11, 29);
            // "shop-a" is created first and becomes AccountId 1, the account that the edits
            // target.
            await client.PostAsync("api/v1/SEMAccountNew", ApiFactory.Json(new { accountName = "shop-a", accountType = 1 }));
            await client.PostAsync("api/v1/SEMAccountNew", ApiFactory.Json(new { accountName = "mall-b", accountType = 2 }));
            Assert.Equal(new[] { "mall-b" }, (await Get("SEMAccountNew?AccountType=2")).Values("accountName"));
            var edits = new[] { "BindBrand?BrandId=5", "EditPassword?Password=pw2", "EditApiBudget?ApiBudget=7.5", "SetAccountMasterOut?MasterOut=1", "EditStatus?Status=2", "SetServiceId?ServiceId=3",
                "SetMCC?MCC=4", "SetTeamId?TeamId=5", "SetUsageId?UsageId=6", "SetMediaProduct?MediaProduct=7", "SetCheckUrl?CheckUrl=u", "SetAutoSynStruct?AutoSynStruct=1&AutoEditUrl=1",
                "SetTkStatus?TkStatus=1", "SetZdHandle?ZdHandle=1", "SetApiEdition?ApiEdition=tag" };
            await EditEach("SEMAccountNew", "ViewOA5MFCGetAccountInfo", "AccountId", edits);
            // A missing account fails without adding a log row.
            Assert.False((bool)(await Get("SEMAccountNew/SetTeamId?AccountId=99&TeamId=1"))["success"]);
            // One log row per edit: 15 edits, all recorded for account 1 by employee 11.
            Assert.Equal("15|15", Cell("MelririaSEMLog", "SELECT COUNT(*) || '|' || SUM(OperationId = 1 AND EmployeeId = 11 AND EmployeeName = 'user11-29') FROM AccountLogInfo"));
        }

        [Fact]
        public async Task SEMAccountNew_RbacEditsAnswer403OutsideTheirDepartments()
        {
            // The second login argument is the department; department 7 is neither 29 nor 52.
            var outsider = await factory.LoginAsync(1, 7);
            var dept29 = await factory.LoginAsync(2, 29);
            var dept52 = await factory.LoginAsync(3, 52);
            await dept29.PostAsync("api/v1/SEMAccountNew", ApiFactory.Json(new { accountName = "a" }));
            // Each entry ends in "=", so the value is appended to it, as in
            // "SetEmployee?EmployeeId=5&AccountId=1".
            var edits = new[] { "SetEmployee?EmployeeId=", "EditStatus?Status=", "SetTkStatus?TkStatus=" };
            // Each pair is a client and an index into edits. The outsider is refused every edit,
            // department 29 is refused SetEmployee, and department 52 is refused EditStatus and
            // SetTkStatus.
            foreach (var (user, edit) in new[] { (outsider, 0), (outsider, 1), (outsider, 2), (dept29, 0), (dept52, 1), (dept52, 2) })
            {
                Assert.Equal(HttpStatusCode.Forbidden, (await user.GetAsync($"api/v1/SEMAccountNew/{edits[edit]}5&AccountId=1")).StatusCode);
            }
            // Refused calls must leave all three fields at 0.
            Assert.Equal("0|0|0", Cell("MelririaSEM35", "SELECT EmployeeId || '|' || Status || '|' || TkStatus FROM ViewOA5MFCGetAccountInfo"));
            // Each edit now comes from the department that may make it, and each must take effect.
            await dept52.GetJsonAsync($"api/v1/SEMAccountNew/{edits[0]}5&AccountId=1");
            await dept29.GetJsonAsync($"api/v1/SEMAccountNew/{edits[1]}6&AccountId=1");
            await dept29.GetJsonAsync($"api/v1/SEMAccountNew/{edits[2]}7&AccountId=1");
            Assert.Equal("5|6|7", Cell("MelririaSEM35", "SELECT EmployeeId || '|' || Status || '|' || TkStatus FROM ViewOA5MFCGetAccountInfo"));
        }

        [Fact]
        public async Task ErrorAccount_ListsByAccountNewestFirst()
        {
            client = await factory.LoginAsync();
            // AddTime sets the newest-first order that the list is expected to follow.
            void Row(long account, string error, int day) => factory.Insert("MelririaSEM35", "ErrorAccountInfo", new { AccountId = account, ErrorMsg = error, AddTime = new DateTime(2024, 3, day) });
            Row(1, "token", 2);
            Row(2, "quota", 3);
            Row(1, "quota", 1);
            // Account 1's rows come back newest first: "token" on day 2, then "quota" on day 1.
            Assert.Equal(new[] { "token", "quota" }, (await Get("ErrorAccount?AccountId=1")).Values("errorMsg"));
            // The total counts all three rows even though the page holds one.
            Assert.Equal(3, (int)(await Get("ErrorAccount?PageSize=1"))["pagination"]["total"]);
        }

        [Fact]
        public async Task ErrorAccountApply_RefusesWhileTheNewestRequestIsRunning()
        {
            client = await factory.LoginAsync();
            void Apply(long account, DateTime time, int status) => factory.Insert("MelririaSEM35", "ErrorAccountApplyInfo", new { AccountId = account, ApplyTime = time, PredictRunTime = time, RunTime = time, RunStatus = status, EmployeeId = 1 });
            Apply(1, new DateTime(2024, 2, 1), 2);
            // Account 1's newest request has RunStatus 2 and account 2's has RunStatus 1; these
            // asserts treat 1 as still running and 2 as not.
            Apply(1, new DateTime(2024, 1, 1), 1);
            Apply(2, new DateTime(2024, 1, 1), 1);
            Assert.Equal(new[] { "2", "1" }, (await Get("ErrorAccountApply?AccountId=1")).Values("runStatus"));
            // This call succeeds and inserts a request newer than the seeded ones, so the next
            // call for account 1 is refused.
            Assert.True((bool)(await Get("ErrorAccountApply/InsertApply?AccountId=1&Remark=again"))["success"]);
            Assert.Equal("已存在正在处理的申请", (string)(await Get("ErrorAccountApply/InsertApply?AccountId=1"))["message"]);
            // The batch fails because account 2 has a running request.
            Assert.False((bool)(await Get("ErrorAccountApply/InsertApplyPl?AccountIds=2,3"))["success"]);
            // The ids are split by a full-width comma, and the batch must still accept them.
            Assert.True((bool)(await Get("ErrorAccountApply/InsertApplyPl?AccountIds=3，4&Remark=batch"))["success"]);
            Assert.Equal(new[] { "batch", "batch" }, (await Get("ErrorAccountApply?AccountIds=3,4")).Values("remark"));
            // 3 seeded rows, plus 1 single request, plus 2 batch rows make 6; the refused and
            // failed calls add none.
            Assert.Equal(6, (int)(await Get("ErrorAccountApply?PageSize=1"))["pagination"]["total"]);
        }

        [Fact]
        public async Task SEMAccountHistory_ListsByAccountAndDates()
        {
            client = await factory.LoginAsync();
            void Row(long account, string content, int day, int hour) => factory.Insert("MelririaSEM35", "AccountHistoryInfo", new { AccountId = account, Content = content, AddTime = new DateTime(2024, 3, day, hour, 0, 0) });
            Row(1, "a", 1, 9);
            Row(1, "b", 2, 23);
            Row(2, "c", 2, 8);
            Row(1, "d", 3, 0);
            // Account 1's entries come back newest by time first.
            Assert.Equal(new[] { "d", "b", "a" }, (await Get("SEMAccountHistory?AccountId=1")).Values("content"));
            // The end date covers the whole day, so "b" at 23:00 is kept while "d" at midnight on
            // day 3 is left out.
            Assert.Equal(new[] { "b", "c" }, (await Get("SEMAccountHistory?StartDate=2024-03-02&EndDate=2024-03-02")).Values("content"));
        }
    }
}
