/*
 * Serves rebate-control report data for advertising accounts, as a detailed list and as summaries
 * grouped by brand or by account. Detail queries go to AccountRebateService and summaries to
 * AccountRebateSummaryService. Each service returns rows plus a total, which becomes the
 * pagination count. The two column endpoints need no query; they return column definitions taken
 * from fresh view-model instances, one for the brand summary and one for the account summary.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaSEM35;
using OA.Core.QueryViewModels.MelririaSEM35;
using OA.Core.Services.MelririaSEM35;
using OA.WebApi.Helper;
using OA.WebApi.ViewModles;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.MelririaSEM35
{
    /// <summary>
    /// 返点外控 曝光设置报表
    /// </summary>
    public class AccountRebateController : V1BaseController<AccountRebateInfo, AccountRebateParameters>
    {

        /// <summary>
        /// Held with its concrete type because GetAccountRebateList belongs to this service. The
        /// constructor assigns the same instance to BaseService.
        /// </summary>
        private readonly AccountRebateService accountRebateService;
        private readonly AccountRebateSummaryService accountRebateSummaryService;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="accountRebateService"></param>
        /// <param name="accountRebateSummaryService"></param>
        public AccountRebateController(AccountRebateService accountRebateService, AccountRebateSummaryService accountRebateSummaryService)
        {
            BaseService = accountRebateService;
            this.accountRebateService = accountRebateService;
            this.accountRebateSummaryService = accountRebateSummaryService;
        }


        /// <summary>
        /// 返点外控表格详情,查询条件：品牌Id集合，账户Id集合，次级投流id(可以为空)，百分比
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override async Task<IActionResult> Get([FromQuery] AccountRebateParameters parameters)
        {
            // Item1 holds the returned rows and Item2 the total count passed to PaginationBase
            // with the requested page number and size.
            var _result = await this.accountRebateService.GetAccountRebateList(parameters).ConfigureAwait(false);
            return ResultList(_result.Item1, new PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }

        /// <summary>
        /// 按品牌统计返点外控报表
        /// </summary>
        /// <param name="accountRebateSummaryParameters"></param>
        /// <returns></returns>
        [HttpGet("Brand")]
        public async Task<IActionResult> Brand([FromQuery] AccountRebateSummaryParameters accountRebateSummaryParameters)
        {
            // Brand and Account take the same parameter type and differ only in the service method
            // called, which sets the grouping.
            var _result = await this.accountRebateSummaryService.Brand(accountRebateSummaryParameters).ConfigureAwait(false);
            return ResultList(_result.Item1, new PaginationBase(accountRebateSummaryParameters.PageNo, accountRebateSummaryParameters.PageSize, _result.Item2));
        }

        /// <summary>
        /// 按品牌统计返点外控报表列
        /// </summary>
        /// <returns></returns>
        [TxRoute(ApiVersion.v1)]
        [HttpGet]
        public IActionResult BrandColunms()
        {
            // Built from a new, empty instance, so the column list depends on the type alone and
            // ignores request data.
            var _brand = new ViewOA5MFCAccountRebateInfo().GetColumns();
            return ResultList(_brand);
        }


        /// <summary>
        /// 按账户统计返点外控报表
        /// </summary>
        /// <param name="accountRebateSummaryParameters"></param>
        /// <returns></returns>
        [HttpGet("Account")]
        public async Task<IActionResult> Account([FromQuery] AccountRebateSummaryParameters accountRebateSummaryParameters)
        {
            // Same shape as Brand: rows in Item1 and total in Item2, here grouped by account.
            var _result = await this.accountRebateSummaryService.Account(accountRebateSummaryParameters).ConfigureAwait(false);
            return ResultList(_result.Item1, new PaginationBase(accountRebateSummaryParameters.PageNo, accountRebateSummaryParameters.PageSize, _result.Item2));
        }

        /// <summary>
        /// 按账户统计返点外控报表列
        /// </summary>
        /// <returns></returns>
        [TxRoute(ApiVersion.v1)]
        [HttpGet]
        public IActionResult AccountColunms()
        {
            // Column definitions for the account summary come from a different view type than the
            // brand columns, so the two tables can differ.
            var _account = new ViewOA5MFCAccountRebateAccountInfo().GetColumns();
            return ResultList(_account);
        }

    }
}
