using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.TXCall;
using OA.Core.QueryViewModels;
using OA.Core.Services.TXCall;
using OA.WebApi.Helper;
using OA.WebApi.ViewModles;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.TXCall
{
    /// <summary>
    /// 线索表
    /// </summary>
    public class ClueInfoController : V1BaseController<ClueInfoInfo, ClueCurrencyWhereInfo>
    {
        /// <summary>
        /// All lead report queries in this controller go through this service.
        /// </summary>
        readonly ClueInfoService clueInfoService;
        /// <summary>
        /// 构造函数
        /// </summary> 
        /// <param name="clueInfoService"></param>
        public ClueInfoController(ClueInfoService clueInfoService)
        {
            this.clueInfoService = clueInfoService;
            BaseService = clueInfoService;
        }

        /// <summary>
        /// 线索日报
        /// </summary>
        /// <param name="clueWhereInfo"></param>
        [HttpGet(nameof(GetDayCount))]
        public async Task<IActionResult> GetDayCount([FromQuery]ClueCurrencyWhereInfo clueWhereInfo)
        {
            (var entities, var totals) = await clueInfoService.GetDayCountAsync(clueWhereInfo).ConfigureAwait(false);
            // Paging uses the caller's PageNo and PageSize with the service's total, so the
            // figures describe the page the client asked for.
            return ResultList(entities, new PaginationBase(clueWhereInfo.PageNo, clueWhereInfo.PageSize, totals));
        }
    }
}
