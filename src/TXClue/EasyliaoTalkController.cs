/*
 * Returns daily conversation counts for the given conditions. GetDayCount passes
 * ClueCurrencyWhereInfo to EasyliaoTalkService.GetDayCountAsync and returns its list. The
 * pagination is built from the request's page number and size.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.OOKFTalkInfo;
using OA.Core.QueryViewModels;
using OA.Core.Services.TXClue;
using OA.WebApi.ViewModles;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.TXClue
{
    /// <summary>
    /// 每天会话统计表
    /// </summary>
    /// <Create>2018年10月24日</Create>
    public class EasyliaoTalkController : V1BaseController<EasyliaoTalkListInfo, ClueCurrencyWhereInfo>
    {

        private readonly EasyliaoTalkService easyliaoTalkService;


        public EasyliaoTalkController(EasyliaoTalkService easyliaoTalkService)
        {
            this.easyliaoTalkService = easyliaoTalkService;
            BaseService = easyliaoTalkService;
        }
        /// <summary>
        /// 获取当前查询条件下的结果
        /// </summary>
        /// <param name="clueWhereInfo">查询条件</param>
        /// <returns></returns>
        [HttpGet("GetDayCount")]
        public async Task<IActionResult> GetDayCount([FromQuery]ClueCurrencyWhereInfo clueWhereInfo)
        {
            var _result =await easyliaoTalkService.GetDayCountAsync(clueWhereInfo).ConfigureAwait(false);
            // The total is a fixed 0 rather than a count from the service, so the paging data
            // reports no total however many rows come back.
            return this.ResultList(_result, new PaginationBase(clueWhereInfo.PageNo, clueWhereInfo.PageSize, 0));
        }
    }
}
