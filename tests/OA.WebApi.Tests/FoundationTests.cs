/*
 * Integration tests for sign-in, the current user's menus, the employee cache, column lists, the
 * generic create/update base, and the look-up endpoints. Each test runs on a fresh factory. A test
 * writes rows straight into SQLite and then calls the API through a client, so the assertions
 * check how the endpoints filter, order and nest those rows. Insert fills only the columns it
 * names; every other column gets its table default or null.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace OA.WebApi.Tests
{
    /// <summary>
    /// Sign-in, user, cache and look-ups.
    /// </summary>
    public class FoundationTests : IDisposable
    {
        private readonly ApiFactory factory = new ApiFactory();

        public void Dispose() => factory.Dispose();

        [Fact]
        public async Task Login_GivesTokenOnlyForTheRightPassword()
        {
            // This creates user1-1 with password pw and a client carrying that user's token.
            var client = await factory.LoginAsync(1, 1);
            // ReadJwtToken only decodes the token and does not validate it. That is enough to
            // inspect the Role claim, which holds the user info JSON and must not contain the
            // password.
            var claims = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler().ReadJwtToken(client.DefaultRequestHeaders.Authorization.Parameter).Claims;
            Assert.DoesNotContain("Password", claims.Single(c => c.Type == "Role").Value);
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("api/v1/Auth/Logout", null)).StatusCode);
            // The same user name with a wrong password gets 401, and a client with no token gets
            // 401 on the user endpoint.
            var wrong = await factory.CreateClient().PostAsync("api/v1/Auth/Login", ApiFactory.Json(new { username = "user1-1", password = "bad" }));
            Assert.Equal(HttpStatusCode.Unauthorized, wrong.StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await factory.CreateClient().GetAsync("api/v1/User")).StatusCode);
        }

        [Fact]
        public async Task LoginCookie_TakesTheTicketUserAndRefusesEmptyOrUnknown()
        {
            // The cookie below has the form name|id, and this row's Name and ID are the ones it
            // carries.
            factory.Insert("MelririaOffice", "ViewLGZSystemUserStructureInfo", new { ID = 500, Name = "cookieUser", Password = "x", EmployeeID = 50, StruId = 1 });
            var client = factory.CreateClient();
            var ok = await client.PostAsync("api/v1/Auth/LoginCookie?cookie=cookieUser|500", null);
            Assert.Equal(HttpStatusCode.OK, ok.StatusCode);
            // A JWT is three parts joined by dots, so a token body splits into 3.
            Assert.Equal(3, (await ok.Content.ReadAsStringAsync()).Split('.').Length);
            // An empty cookie and a name|id with no matching row both get 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsync("api/v1/Auth/LoginCookie?cookie=", null)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsync("api/v1/Auth/LoginCookie?cookie=nobody|501", null)).StatusCode);
        }

        [Fact]
        public async Task User_ListsTheMenusOfTheEmployeeOrDepartment()
        {
            // Employee 31 of department 77 should see Mine at the top level, because of its ,31,
            // entry. Dept appears under Mine because of department ,77,. Pop goes to menuPop, and
            // its Params JSON supplies the title. Other belongs to another employee and
            // department, Building has State 1, and Old, though it lists employee 31 with State 2,
            // is not listed either.
            factory.Insert("MelririaOffice", "NewMenusOldInfo", new { ID = 3000, Name = "Mine", ParentID = 0, OrderId = 2, State = 2, EmployeeIds = ",31,", StructIds = "", Descripte = "oa5", Params = "{\"path\":\"/mine\"}" });
            factory.Insert("MelririaOffice", "NewMenusOldInfo", new { ID = 3001, Name = "Dept", ParentID = 3000, OrderId = 1, State = 2, EmployeeIds = "", StructIds = ",77,", Descripte = "", Params = "" });
            factory.Insert("MelririaOffice", "NewMenusOldInfo", new { ID = 3002, Name = "Other", ParentID = 0, OrderId = 1, State = 2, EmployeeIds = ",32,", StructIds = ",78,", Descripte = "oa5", Params = "" });
            factory.Insert("MelririaOffice", "NewMenusOldInfo", new { ID = 3003, Name = "Building", ParentID = 0, OrderId = 1, State = 1, EmployeeIds = ",31,", StructIds = "", Descripte = "oa5", Params = "" });
            factory.Insert("MelririaOffice", "NewMenusOldInfo", new { ID = 3004, Name = "Pop", ParentID = 0, OrderId = 3, State = 2, EmployeeIds = ",31,", StructIds = "", Descripte = "oa5-pop", Params = "{\"title\":\"pop\"}" });
            factory.Insert("MelririaOffice", "NewMenusOldInfo", new { ID = 2000, Name = "Old", ParentID = 0, OrderId = 1, State = 2, EmployeeIds = ",31,", StructIds = "", Descripte = "oa5", Params = "" });
            // The top-level menus sit under the single root node at menu[0], which is why the test
            // reads menu[0].children.
            var user = await (await factory.LoginAsync(31, 77)).GetJsonAsync("api/v1/User");
            var top = (JArray)user["menu"][0]["children"];
            Assert.Single(top);
            Assert.Equal("Mine", (string)top[0]["title"]);
            Assert.Equal("/mine", (string)top[0]["path"]);
            Assert.Equal("Dept", (string)top[0]["children"][0]["title"]);
            Assert.Equal("pop", (string)user["menuPop"][0]["title"]);
        }

        [Fact]
        public async Task ToolsCache_ListsShowsAndRemovesTheEmployeeCache()
        {
            var client = await factory.LoginAsync();
            factory.Insert("MelririaOffice", "ViewV4OAZDLEmployeeInfo", new { Name = "Zhang San", DepartmentID = 3 });
            factory.Insert("MelririaOffice", "ViewV4OAZDLEmployeeInfo", new { Name = "Li Si", DepartmentID = 4 });
            // Clearing the cache first makes the next call read the two rows just inserted.
            await client.GetJsonAsync("api/v1/ToolsCache/RemoveAll");
            // DepartMent takes ids separated by |, here 3 and 4, and Name narrows the result to
            // Zhang San.
            var employees = await client.GetJsonAsync("api/v1/OldEmployee/GetEmployeeList?DepartMent=3|4&Name=Zhang");
            Assert.Equal(new[] { "Zhang San" }, employees.Values("title"));
            // Exactly one cache key exists after that call, and it starts with the name of the
            // table it caches.
            var key = (string)(await client.GetJsonAsync("api/v1/ToolsCache/AllKeys"))["data"].Single();
            Assert.StartsWith("ViewV4OAZDLEmployeeInfo", key);
            // The cached list still holds Li Si, so the cache keeps the unfiltered rows and the
            // name filter is applied after reading them.
            Assert.Contains("Li Si", await client.GetStringAsync("api/v1/ToolsCache/CacheList?key=" + Uri.EscapeDataString(key)));
            // An unknown key still answers 200, with this message and no data.
            Assert.Equal("没有对应缓存", (string)(await client.GetJsonAsync("api/v1/ToolsCache/CacheList?key=unknown"))["message"]);
            Assert.True((bool)(await client.GetJsonAsync("api/v1/ToolsCache/Remove?key=" + Uri.EscapeDataString(key)))["success"]);
            Assert.Empty((await client.GetJsonAsync("api/v1/ToolsCache/AllKeys"))["data"]);
        }

        [Fact]
        public async Task OldEmployee_JoinsDepartmentAndIdMatchesOnceAndFiltersByName()
        {
            var client = await factory.LoginAsync();
            factory.Insert("MelririaOffice", "ViewV4OAZDLEmployeeInfo", new { ID = 900, Name = "Wang Wu", DepartmentID = 9 });
            factory.Insert("MelririaOffice", "ViewV4OAZDLEmployeeInfo", new { ID = 901, Name = "Zhao Liu", DepartmentID = 8 });
            await client.GetJsonAsync("api/v1/ToolsCache/RemoveAll");
            // Wang Wu matches both department 9 and id 900 but is listed once. Zhao Liu matches
            // only id 901. The department and id conditions therefore widen the result, and a row
            // that meets both is not duplicated.
            var result = await client.GetJsonAsync("api/v1/OldEmployee/GetEmployeeList?DepartMent=9&EIds=900|901");
            Assert.Equal(new[] { "Wang Wu", "Zhao Liu" }, result.Values("title"));
            Assert.Equal(2, (int)result["pagination"]["total"]);
            // Name alone narrows the list to Wang Wu.
            Assert.Equal(new[] { "Wang Wu" }, (await client.GetJsonAsync("api/v1/OldEmployee/GetEmployeeList?Name=Wang")).Values("title"));
        }

        [Fact]
        public async Task Colunms_ListsTheEntityColumns()
        {
            var client = await factory.LoginAsync();
            var columns = await client.GetJsonAsync("api/v1/PlatformAccount/Colunms");
            // The columns follow the entity's properties in order, each dataIndex in camel case,
            // and brandId carries the title 品牌ID.
            Assert.Equal(new[] { "accountId", "brandId", "platform", "accountName", "addtime" }, columns.Values("dataIndex"));
            Assert.Equal("品牌ID", (string)columns["data"][1]["title"]);
        }

        [Fact]
        public async Task V1Base_PagesCreatesAndUpdatesAndAnswers501ForReadOneAndDelete()
        {
            var client = await factory.LoginAsync();
            // Creates three units. Each POST must answer with success true in its JSON.
            for (var i = 1; i <= 3; i++)
            {
                Assert.True((bool)JObject.Parse(await (await client.PostAsync("api/v1/SEMUnit", ApiFactory.Json(new { planId = 1, unitName = "u" + i }))).Content.ReadAsStringAsync())["success"]);
            }
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsync("api/v1/SEMUnit", ApiFactory.Json(new { unitId = 1, planId = 1, unitName = "renamed" }))).StatusCode);
            // Page 2 of size 2 over three units holds only unit 1, now renamed, so the list puts
            // unit 1 after units 2 and 3. The total is still all 3.
            var page = await client.GetJsonAsync("api/v1/SEMUnit?PageNo=2&PageSize=2");
            Assert.Equal(new[] { "renamed" }, page.Values("unitName"));
            Assert.Equal(3, (int)page["pagination"]["total"]);
            // On this controller, reading one unit by id and deleting both answer 501.
            Assert.Equal(HttpStatusCode.NotImplemented, (await client.GetAsync("api/v1/SEMUnit/1")).StatusCode);
            Assert.Equal(HttpStatusCode.NotImplemented, (await client.DeleteAsync("api/v1/SEMUnit?id=1")).StatusCode);
        }

        [Fact]
        public async Task PlatformAccount_ListsReadsCreatesUpdatesAndDeletes()
        {
            var client = await factory.LoginAsync();
            var created = JObject.Parse(await (await client.PostAsync("api/v1/PlatformAccount", ApiFactory.Json(new { brandId = 5, platform = "baidu", accountName = "a1", addtime = "2026-01-01T00:00:00" }))).Content.ReadAsStringAsync());
            // The POST answers with the stored row, including its new accountId.
            var id = (long)created["data"]["accountId"];
            await client.PostAsync("api/v1/PlatformAccount", ApiFactory.Json(new { brandId = 5, accountName = "a2", addtime = "2026-01-02T00:00:00" }));
            await client.PostAsync("api/v1/PlatformAccount", ApiFactory.Json(new { brandId = 6, accountName = "b1", addtime = "2026-01-03T00:00:00" }));
            await client.PutAsync("api/v1/PlatformAccount", ApiFactory.Json(new { accountId = id, brandId = 5, accountName = "a1-new", addtime = "2026-01-01T00:00:00" }));
            Assert.Equal("a1-new", (string)(await client.GetJsonAsync("api/v1/PlatformAccount/" + id))["data"]["accountName"]);
            // Brand 5 has a1-new and a2, and a2, the later-added row, comes first. b1 belongs to
            // brand 6 and stays out.
            Assert.Equal(new[] { "a2", "a1-new" }, (await client.GetJsonAsync("api/v1/PlatformAccount?BrandId=5")).Values("accountName"));
            Assert.True((bool)(JObject.Parse(await (await client.DeleteAsync("api/v1/PlatformAccount?id=" + id)).Content.ReadAsStringAsync()))["success"]);
            // Once the account is deleted, reading it by id gives 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/v1/PlatformAccount/" + id)).StatusCode);
        }

        [Fact]
        public async Task BrandSearch_MatchesNamePartOrIdInBothDatabases()
        {
            var client = await factory.LoginAsync();
            // The three names go into both databases, so in each one they get ids 1 to 3 in this
            // order.
            foreach (var name in new[] { "Alpha Tea", "Beta Cafe", "alpha shoes" })
            {
                factory.Insert("MelririaBrands", "BrandIndexInfo", new { BrandName = name });
                factory.Insert("MelririaNEx", "BrandInfo", new { Name = name });
            }
            // Alpha matches Alpha Tea but not alpha shoes, so case counts in this search.
            Assert.Equal(new[] { "Alpha Tea" }, (await client.GetJsonAsync("api/v1/BrandIndex?BrandName=Alpha")).Values("brandName"));
            Assert.Equal(new[] { "Beta Cafe" }, (await client.GetJsonAsync("api/v1/BrandIndex?BrandId=2")).Values("brandName"));
            // Brand matches Alpha Tea by the name part Tea and Beta Cafe by id 2, so either
            // condition is enough.
            Assert.Equal(new[] { "Alpha Tea", "Beta Cafe" }, (await client.GetJsonAsync("api/v1/Brand?BrandName=Tea&BrandId=2")).Values("name"));
        }

        [Fact]
        public async Task ChildLists_ReturnOnlyTheChildrenOfTheParent()
        {
            var client = await factory.LoginAsync();
            // Every parent value gives one row in each of the four tables, so parent 1 has two
            // children and parents 0 and 2 have one each.
            foreach (var parent in new[] { 0, 1, 1, 2 })
            {
                factory.Insert("MelririaNEx", "ClassTagInfo", new { FatherTagId = parent, TagName = "t" + parent });
                factory.Insert("MelririaCRM2013", "CRMClassInfo", new { ParentId = parent, ClassName = "c" + parent });
                factory.Insert("TXClue", "AreaInfoInfo", new { ParentId = parent, AreaName = "a" + parent });
                factory.Insert("TXCall", "ClueStatusInfo", new { ParentId = parent, StatusName = "s" + parent });
            }
            Assert.Equal(new[] { "t1", "t1" }, (await client.GetJsonAsync("api/v1/ClassTag?FatherTagId=1")).Values("tagName"));
            Assert.Equal(new[] { "c1", "c1" }, (await client.GetJsonAsync("api/v1/CRMClass?ParentId=1")).Values("className"));
            Assert.Equal(new[] { "a2" }, (await client.GetJsonAsync("api/v1/AreaInfo?ParentId=2")).Values("areaName"));
            // ClueStatus takes the parent id in the path. A parent with no children gives an empty
            // data array, not 404.
            Assert.Equal(new[] { "s1", "s1" }, (await client.GetJsonAsync("api/v1/ClueStatus/1")).Values("statusName"));
            Assert.Empty((await client.GetJsonAsync("api/v1/ClueStatus/9"))["data"]);
        }

        [Fact]
        public async Task NewMenu_BuildsTheTreeInOrder()
        {
            var client = await factory.LoginAsync();
            // The menus go in in the order B, A, B1. A's lower OrderId must still put it before B,
            // and B1 must nest under B through ParentID.
            factory.Insert("MelririaOffice", "NewMenusOldInfo", new { ID = 4000, Name = "B", ParentID = 0, OrderId = 2, State = 2 });
            factory.Insert("MelririaOffice", "NewMenusOldInfo", new { ID = 4001, Name = "A", ParentID = 0, OrderId = 1, State = 2 });
            factory.Insert("MelririaOffice", "NewMenusOldInfo", new { ID = 4002, Name = "B1", ParentID = 4000, OrderId = 1, State = 2 });
            var tree = (JArray)(await client.GetJsonAsync("api/v1/NewMenu/GetTreeList"))["data"];
            var b = tree.Single(m => (string)m["key"] == "4000");
            Assert.True(tree.IndexOf(tree.Single(m => (string)m["key"] == "4001")) < tree.IndexOf(b));
            Assert.Equal("B1", (string)b["children"].Single()["title"]);
        }

        [Fact]
        public async Task SEMLookups_FilterByMediaNameAccountAndPlan()
        {
            var client = await factory.LoginAsync();
            // Of the four accounts, bd-one is the only one with type 1, ApiStart 1 and a name
            // beginning with bd. bd-two has ApiStart 0, sg-one has type 2, and xbd only contains
            // bd.
            factory.Insert("MelririaSEM", "AccountInfo", new { AccountName = "bd-one", AccountType = 1, ApiStart = 1 });
            factory.Insert("MelririaSEM", "AccountInfo", new { AccountName = "bd-two", AccountType = 1, ApiStart = 0 });
            factory.Insert("MelririaSEM", "AccountInfo", new { AccountName = "sg-one", AccountType = 2, ApiStart = 1 });
            factory.Insert("MelririaSEM", "AccountInfo", new { AccountName = "xbd", AccountType = 1, ApiStart = 1 });
            foreach (var word in new[] { "tea shop", "green tea", "tea cup" })
            {
                factory.Insert("MelririaSEM", "KeywordInfo", new { Keyword = word });
            }
            factory.Insert("MelririaSEM", "PlanInfo", new { AccountId = 1, PlanName = "p-a" });
            factory.Insert("MelririaSEM", "PlanInfo", new { AccountId = 1, PlanName = "q-b" });
            factory.Insert("MelririaSEM", "PlanInfo", new { AccountId = 2, PlanName = "p-c" });
            factory.Insert("MelririaSEM", "UnitInfo", new { PlanId = 1, UnitName = "u1" });
            factory.Insert("MelririaSEM", "UnitInfo", new { PlanId = 2, UnitName = "u2" });
            Assert.Equal(new[] { "bd-one" }, (await client.GetJsonAsync("api/v1/SEMAccount/GetListByType?mediaId=1&name=bd")).Values("accountName"));
            // With no filters, every account with ApiStart 1 is listed, in reverse insert order.
            Assert.Equal(new[] { "xbd", "sg-one", "bd-one" }, (await client.GetJsonAsync("api/v1/SEMAccount/GetListByType")).Values("accountName"));
            // The keyword filter keeps words beginning with tea, so green tea stays out.
            Assert.Equal(new[] { "tea cup", "tea shop" }, (await client.GetJsonAsync("api/v1/SEMKeyword/GetKeywordSearch?keyword=tea")).Values("keyword"));
            // For account 1 the name filter p keeps p-a and drops q-b; p-c belongs to account 2.
            Assert.Equal(new[] { "p-a" }, (await client.GetJsonAsync("api/v1/SEMPlan/GetListByAccount?accountId=1&name=p")).Values("planName"));
            Assert.Equal(new[] { "u2" }, (await client.GetJsonAsync("api/v1/SEMUnit/GetListByPlan?planId=2")).Values("unitName"));
        }
    }
}
