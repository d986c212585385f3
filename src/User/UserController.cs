/*
 * Builds the current user's profile and navigation menus from the JWT data. Get first checks that
 * a token model exists, then fills a UserViewModel with mostly fixed values. It parses the Role
 * claim as JSON to get employee and structure IDs, loads matching menu records and assembles a
 * tree: a fixed home entry whose children are the "oa5" records, plus an optional popup menu from
 * the first "oa5-pop" record. The private Menu method attaches descendants recursively by
 * ParentID.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using OA.Core.Entitys.MelririaOffice;
using OA.Core.Services;
using OA.WebApi.Helper;
using OA.WebApi.ViewModles;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.User
{
    [TxRoute(ApiVersion.v1)]
    public class UserController : TxController
    {
        private readonly MelririaOfficeServiceBase<NewMenusOldInfo> melririaOfficeServiceBase;
        /// <summary>
        /// Membership is tested with Contains on a comma-wrapped StruId, so ",62," matches but
        /// ",6," does not.
        /// </summary>
        private const string DEVELOPER_STRU = ",62,64,179,180,248,126,";
        /// <summary>
        /// Template for the root menu. It is parsed anew on every request, so no Menu instance is
        /// shared between calls.
        /// </summary>
        private const string MENU_INDEX = "{\"title\":\"首页\",\"component\":\"BasicLayout\",\"children\":[]}";

        public UserController(MelririaOfficeServiceBase<NewMenusOldInfo> melririaOfficeServiceBase)
        {
            this.melririaOfficeServiceBase = melririaOfficeServiceBase;
        }

        [HttpGet]
        public async Task<IActionResult> Get()
        {
            // Without a token model there is no user, so the request ends with 404.
            if (JwtTokenModel == null)
            {
                return NotFound();
            }

            // Id is a new GUID on each call, both timestamps are the current time in Unix
            // milliseconds, and a user named admin gets a fixed display name.
            var _user = new UserViewModel
            {
                Id = Guid.NewGuid().ToString(),
                Name = JwtTokenModel.Name,
                Username = (JwtTokenModel.Name == "admin" ? "超级管理员" : JwtTokenModel.Name),
                Avatar = "/avatar2.jpg",
                Status = 1,
                LastLoginIp = Ip,
                LastLoginTime = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds(),
                CreateTime = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds(),
                Deleted = 0,
                RoleId = "admin"
            };
            // Role holds a JSON object rather than a role name. A value that is not valid JSON
            // makes JObject.Parse throw.
            var _oaUser = JObject.Parse(JwtTokenModel.Role).ToObject<ViewLGZSystemUserStructureInfo>();

            // Wrapping IDs in commas lets Contains match whole entries in comma-separated lists.
            // For example, employee 12 becomes ",12,", which matches ",5,12," but not ",112,".
            var _employeeId = string.Format(",{0},", _oaUser.EmployeeID);
            var _structId = string.Format(",{0},", _oaUser.StruId);
            // The first predicate keeps records with ID above 2436 and State above 0. The second
            // keeps records granted either to this employee or to this employee's structure.
            var _list = await melririaOfficeServiceBase.GetListWheresAsync(a => a.ID > 2436 && a.State > 0, a => a.EmployeeIds.Contains(_employeeId, StringComparison.Ordinal) || a.StructIds.Contains(_structId, StringComparison.Ordinal))
                 .ConfigureAwait(false);
            // Outside the listed structures only State 2 records remain, while the listed
            // structures also see other positive states.
            if (!DEVELOPER_STRU.Contains(_structId, StringComparison.Ordinal)) _list = _list.Where(a => a.State == 2).ToList();
            // Sorting here means the top level and every recursive child list follow OrderId,
            // because Where keeps the sorted order.
            var _menuDb = _list.OrderBy(a => a.OrderId);
            var _defaultMenu = JObject.Parse(MENU_INDEX).ToObject<Menu>();
            var _menuList = new List<Menu>
            {
                _defaultMenu
            };

            // Each "oa5" record becomes a child of the home entry. Its Params JSON supplies extra
            // fields, and its Name overrides Title.
            foreach (var item in _menuDb.Where(a => a.Descripte == "oa5"))
            {
                var _info = string.IsNullOrWhiteSpace(item.Params) ? new Menu() : JObject.Parse(item.Params).ToObject<Menu>();
                _info.Title = item.Name;
                _info.Children.AddRange(Menu(_menuDb, item.ID));
                _menuList[0].Children.Add(_info);
            }
            _user.Menu.AddRange(_menuList);

            // Only the first "oa5-pop" record by OrderId is used. Its Title comes from Params
            // alone, unlike the main entries.
            var _popMenuDb = _menuDb.Where(a => a.Descripte == "oa5-pop").FirstOrDefault();
            if (_popMenuDb != null)
            {
                var _popMenuDefault = string.IsNullOrWhiteSpace(_popMenuDb.Params) ? new Menu() : JObject.Parse(_popMenuDb.Params).ToObject<Menu>();
                _popMenuDefault.Children.AddRange(Menu(_menuDb, _popMenuDb.ID));
                _user.MenuPop.AddRange(new List<Menu> { _popMenuDefault });
            }

            return Ok(_user);
        }

        /// <summary>
        /// Returns the children of parentId in the input order, recursing into each one. Every
        /// level scans the whole list, and a record with no children ends its branch.
        /// </summary>
        private List<Menu> Menu(IEnumerable<NewMenusOldInfo> newMenusOldInfos, int parentId)
        {
            List<Menu> menus = new List<Menu>();
            foreach (var m in newMenusOldInfos.Where(a => a.ParentID == parentId))
            {
                var menu = string.IsNullOrWhiteSpace(m.Params) ? new Menu() : JObject.Parse(m.Params).ToObject<Menu>();
                menu.Title = m.Name;
                menu.Children.AddRange(Menu(newMenusOldInfos, m.ID));
                menus.Add(menu);
            }
            return menus;
        }
    }
}
