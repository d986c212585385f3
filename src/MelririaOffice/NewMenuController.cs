/*
 * Builds a menu tree from flat menu rows. GetTreeList loads every row and sorts it by OrderId.
 * GetMenu then groups the rows by ParentID, recursing from root 0, and turns each row into a Menu
 * whose Title is its Name and whose Key is its ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaOffice;
using OA.Core.QueryViewModels;
using OA.Core.Services;
using OA.WebApi.Filter.HttpResultFilter;
using OA.WebApi.ViewModles;

namespace OA.WebApi.Controllers.v1.MelririaOffice
{
    public class NewMenuController : V1BaseController<NewMenusOldInfo, BaseQueryParameters>
    {
        public NewMenuController(MelririaOfficeServiceBase<NewMenusOldInfo> melririaOfficeServiceBase)
        {
            this.BaseService = melririaOfficeServiceBase;
        }

        [HttpGet("GetTreeList")]
        public async Task<IActionResult> GetTreeList()
        {
            var _menuDb = await this.BaseService.GetListAsync(null, false, int.MaxValue).ConfigureAwait(false);
            // Sorting first keeps siblings in OrderId order, because the Where at each level keeps
            // the list's order.
            var _menuList = GetMenu(_menuDb.OrderBy(a => a.OrderId).ToList(), 0);
            return this.ResultList(_menuList);
        }
        private List<Menu> GetMenu(List<NewMenusOldInfo> newMenusOldInfos, int parentId)
        {
            var list = new List<Menu>();
            foreach (var m in newMenusOldInfos.Where(a => a.ParentID == parentId))
            {
                Menu o = new Menu
                {
                    Title = m.Name,
                    Key = $"{m.ID}",

                };
                // Each node re-scans the whole list for its children. For example, rows ID 1
                // (parent 0) and ID 2 (parent 1) give root "1" with child "2".
                o.Children.AddRange(GetMenu(newMenusOldInfos, m.ID));
                list.Add(o);
            }
            return list;
        }
    }
}
