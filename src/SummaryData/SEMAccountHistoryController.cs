/*
 * Serves the paged account history log. One AccountHistoryService instance fills both the base
 * class's BaseService and the typed field, so Get can call GetAccountHistoryList while base
 * members work on the same service. The rows and total count it returns become a list result,
 * paged by the request's page number and size.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using OA.Core.Entitys.MelririaSEM35;
using OA.Core.QueryViewModels.MelririaSEM35;
using OA.Core.Services.MelririaSEM35;
using OA.WebApi.ControllersWork.v1;
using System;
using System.Threading.Tasks;
using Melriria.StringTool;

namespace OA.WebApi.Controllers.v1.SummaryData
{
    /// <summary>
    /// 账户日志记录
    /// </summary>
    /// <Create>2018年10月26日</Create>
    public class SEMAccountHistoryController : V1BaseController<AccountHistoryInfo, AccountHistoryParameters>
    {
        private readonly AccountHistoryService accountHistoryService;

        public SEMAccountHistoryController(AccountHistoryService accountHistoryService)
        {
            this.BaseService = accountHistoryService;
            this.accountHistoryService = accountHistoryService;
        }

        /// <summary>
        /// 获取账户日志
        /// </summary>
        /// <param name="parameters">请求参数</param>
        /// <returns></returns>
        [HttpGet]
        public override async Task<IActionResult> Get([FromQuery]AccountHistoryParameters parameters)
        {
            // Item1 carries the page of history rows and Item2 the total count for pagination.
            var _result = await accountHistoryService.GetAccountHistoryList(parameters).ConfigureAwait(false);
            return this.ResultList(_result.Item1, new OA.WebApi.ViewModles.PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }
    }
}
