/*
 * Returns the status entries belonging to one parent, using the injected TXCallServiceBase as the
 * base controller's service.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.TXCall;
using OA.Core.QueryViewModels;
using OA.Core.Services;
using OA.WebApi.Helper;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.TXCall
{
    /// <summary>
    /// 线索状态
    /// </summary>
    public class ClueStatusController : V1BaseController<ClueStatusInfo, BaseQueryParameters>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tXCallServiceBase"></param>
        public ClueStatusController(TXCallServiceBase<ClueStatusInfo> tXCallServiceBase)
        {
            BaseService = tXCallServiceBase;
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="id">父级id</param> 
        /// <returns></returns>
        public override async Task<IActionResult> Get(long id, string fields = null)
        {
            // The id is treated as a parent id: the query loads every entry whose ParentId equals
            // it.
            var entitys = await BaseService.GetListAsync(a => a.ParentId == id, false).ConfigureAwait(false);
            // No pagination object is added, so the whole matching list is sent at once.
            return ResultList(entitys);
        }
    }
}
