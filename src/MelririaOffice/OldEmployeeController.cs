/*
 * Serves a filtered list of employees as key/title pairs. GetEmployeeList loads the whole employee
 * view through the base service with a 180-second cache and filters it in memory. Department and
 * ID matches are merged into one list, which a name filter then narrows. Each remaining row is
 * projected to its ID and name, and the count of filtered rows becomes the pagination total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaOffice;
using OA.Core.QueryViewModels.MelririaOffice;
using OA.Core.Services;
using OA.WebApi.ViewModles;

namespace OA.WebApi.Controllers.v1.MelririaOffice
{
    /// <summary>
    /// 经集管理获取员工信息   
    /// </summary>
    public class OldEmployeeController : V1BaseController<ViewV4OAZDLEmployeeInfo, EmployeeParameters>
    {
        /// <summary>
        /// Holds the same instance the constructor assigns to BaseService, so this controller can
        /// call GetListAsync with its cache argument directly.
        /// </summary>
        private readonly MelririaOfficeServiceBase<ViewV4OAZDLEmployeeInfo> melririaOfficeServiceBase;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="melririaOfficeServiceBase"></param>
        public OldEmployeeController(MelririaOfficeServiceBase<ViewV4OAZDLEmployeeInfo> melririaOfficeServiceBase)
        {
            this.BaseService = melririaOfficeServiceBase;
            this.melririaOfficeServiceBase = melririaOfficeServiceBase;
        }

        /// <summary>
        /// 员工列表
        /// </summary>
        /// <param name="employeeParameters"></param>
        /// <returns></returns>
        [HttpGet("GetEmployeeList")]
        public async Task<IActionResult> GetEmployeeList([FromQuery] EmployeeParameters employeeParameters)
        {
            // The full list is fetched with a 180-second cache, so every filter below runs on an
            // in-memory snapshot that can be up to three minutes old.
            var _list = await this.melririaOfficeServiceBase.GetListAsync(cacheSeconds: 180).ConfigureAwait(false);
            List<ViewV4OAZDLEmployeeInfo> viewV4OAZDLEmployeeInfos = new List<ViewV4OAZDLEmployeeInfo>();
            if (!string.IsNullOrWhiteSpace(employeeParameters.DepartMent))
            {
                // Department IDs arrive pipe-separated; for example, "3|7||12" yields [3, 7, 12]
                // because empty pieces are dropped, while a non-numeric piece makes
                // Convert.ToInt32 throw.
                var _ids = employeeParameters.DepartMent.Split('|', StringSplitOptions.RemoveEmptyEntries).Select(a => Convert.ToInt32(a)).ToArray();
                viewV4OAZDLEmployeeInfos.AddRange(_list.Where(a => a.IsInDepartment(_ids)));
            }
            if (!string.IsNullOrWhiteSpace(employeeParameters.EIds))
            {
                var _ids = employeeParameters.EIds.Split('|', StringSplitOptions.RemoveEmptyEntries).Select(a => Convert.ToInt32(a)).ToArray();
                // Results from the department and ID filters are appended, not intersected. An
                // employee who matches both appears once.
                viewV4OAZDLEmployeeInfos.AddRange(_list.Where(a => _ids.Contains(a.ID)).Except(viewV4OAZDLEmployeeInfos));
            }
            if (!string.IsNullOrWhiteSpace(employeeParameters.Name))
            {
                // The name filter narrows the rows already collected, or the whole list when no
                // department or ID is given. The match is case-sensitive.
                viewV4OAZDLEmployeeInfos = (string.IsNullOrWhiteSpace(employeeParameters.DepartMent) && string.IsNullOrWhiteSpace(employeeParameters.EIds) ? _list : viewV4OAZDLEmployeeInfos).Where(a => a.Name.IndexOf(employeeParameters.Name, StringComparison.Ordinal) > -1).ToList();
            }
            // The count is taken after every filter has run. Each row becomes Key = ID and Title =
            // Name.
            return ResultList(viewV4OAZDLEmployeeInfos.Select(a => new EmployeeSimpleInfo() { Key = a.ID, Title = a.Name }), new PaginationBase(employeeParameters.PageNo, employeeParameters.PageSize, viewV4OAZDLEmployeeInfos.Count));
        }
    }
}
