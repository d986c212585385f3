/*
 * Serves the paged account daily report. A GET to AccountDayReport passes the query parameters to
 * AccountDayService.GetAccountDayReport. That call returns a tuple: Item1 holds the rows and Item2
 * the total count. The controller wraps both, together with the requested page number and size, in
 * one list result.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaSEMReport35;
using OA.Core.QueryViewModels.MelririaSEMReport35;
using OA.Core.Services;
using OA.Core.Services.MelririaSEM35;
using OA.WebApi.ControllersWork.v1;
using System;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.SummaryData
{
    /// <summary>
    /// 账户日报表
    /// </summary>
    /// <Create>2018年10月26日</Create>
    public class AccountDayReportController : V1BaseController<AccountDayInfo, AccountDayParameters>
    {

        private readonly AccountDayService accountDayBase;

        public AccountDayReportController(MelririaSEMReport35ServiceBase<AccountDayInfo> repositoryBase, AccountDayService accountDayBase)
        {
            // The generic report repository is handed to the base class as BaseService;
            // GetAccountDay does not use it and reads through accountDayBase instead.
            this.BaseService = repositoryBase;
            this.accountDayBase = accountDayBase;
        }
        /// <summary>
        /// 获取日报表数据
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("AccountDayReport")]
        public async Task<IActionResult> GetAccountDay([FromQuery] AccountDayParameters parameters)
        {
            var _result = await accountDayBase.GetAccountDayReport(parameters).ConfigureAwait(false);
            return this.ResultList(_result.Item1, new OA.WebApi.ViewModles.PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }
    }
}
