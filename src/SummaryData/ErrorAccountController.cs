/*
 * Exposes a paged list of error accounts. Get overrides the base list action and hands filtering
 * and paging to AccountService.GetErrorAccount. The rows and total count it returns become a list
 * result with pagination built from the request's page number and size.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using OA.Core.Entitys.MelririaSEM35;
using OA.Core.QueryViewModels.MelririaSEM35;
using OA.Core.Services;
using OA.Core.Services.MelririaSEM35;

namespace OA.WebApi.Controllers.v1.SummaryData
{
    /// <summary>
    ///  异常账户
    /// <Change>2018/10/26</Change>
    /// </summary>
    public class ErrorAccountController : V1BaseController<ErrorAccountInfo, AccountParameters>
    {

        /// <summary>
        /// 账户类
        /// </summary>
        private readonly AccountService _accountService;

        public ErrorAccountController(MelririaSEM35ServiceBase<ErrorAccountInfo> melririaSEM35ServiceBase, AccountService accountService)
        {
            // The generic ErrorAccountInfo service goes to the base class as BaseService, while
            // the overridden Get reads only through _accountService.
            this.BaseService = melririaSEM35ServiceBase;
            _accountService = accountService;
        }


        /// <summary>
        /// 获取账户列表
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet]
        public override async Task<IActionResult> Get([FromQuery]AccountParameters parameters)
        {
            var _result = await _accountService.GetErrorAccount(parameters).ConfigureAwait(false);
            return this.ResultList(_result.Item1, new OA.WebApi.ViewModles.PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }
    }
}
