/*
 * Returns the child areas of one parent area. Get filters AreaInfoInfo rows on ParentId through
 * the TXClue base service and returns them without paging. AreaInfoWhere carries the ParentId,
 * taken from the query string.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.TXClue;
using OA.Core.QueryViewModels;
using OA.Core.Services;
using OA.Core.Services.TXClue;
using OA.WebApi.ControllersWork.v1;
using OA.WebApi.ViewModles;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.TXClue
{
    /// <summary>
    /// 三级地区
    /// </summary>
    /// <Created>2018/10/23</Created>
    public class AreaInfoController : V1BaseController<AreaInfoInfo, AreaInfoWhere>
    {

        public AreaInfoController(TXClueServiceBase<AreaInfoInfo> tXClueServiceBase)
        {
            this.BaseService = tXClueServiceBase;
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="parameters">请求参数</param>
        /// <returns></returns>
        [HttpGet()]
        public override async Task<IActionResult> Get([FromQuery]AreaInfoWhere parameters)
        {
            // Passing int.MaxValue as the count fetches every child of the parent in one call.
            // Pagination is null because the whole child list is returned at once.
            var _result = await BaseService.GetListAsync(a=>a.ParentId== parameters.ParentId, false, int.MaxValue).ConfigureAwait(false);
            return this.ResultList(_result,null);
        }
    }


    /// <summary>
    /// 查询参数
    /// </summary>
    public class AreaInfoWhere : BaseQueryParameters
    {
        /// <summary>
        /// 父级地区ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        public long ParentId { get; set; }
    }
}
