/*
 * Manages agent API credential records. One GET action delegates a paged search to a dedicated
 * service and wraps the rows with pagination metadata. Two POST actions copy the posted credential
 * fields into a new entity and either insert it or update the matching record through the generic
 * BaseService. The constructor takes two services: the generic one becomes BaseService for writes,
 * and the specific one serves the query.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaSEM35;
using OA.Core.QueryViewModels;
using OA.Core.QueryViewModels.MelririaSEM35;
using OA.Core.Services;
using OA.Core.Services.MelririaSEM35;
using OA.WebApi.ViewModles;
using SqlSugar;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.MelririaSEM35
{
    public class AccountApiAuthAgentController : V1BaseController<AccountApiAuthAgentInfo, BaseQueryParameters>
    {
        readonly AccountApiAuthAgentService accountApiAuthAgentService;

        public AccountApiAuthAgentController(MelririaSEM35ServiceBase<AccountApiAuthAgentInfo> melririaSEM35ServiceBase, AccountApiAuthAgentService accountApiAuthAgentServiceBase)
        {
            BaseService = melririaSEM35ServiceBase;
            accountApiAuthAgentService = accountApiAuthAgentServiceBase;
        }

        [HttpGet("GetAccountApiAuthAgent")]
        public async Task<IActionResult> GetAccountApiAuthAgent([FromQuery] AccountApiAuthAgentParameters parameters)
        {
            // The service returns a tuple. Its first element is the row list, and its second goes
            // into PaginationBase together with the requested page number and size.
            var _result = await accountApiAuthAgentService.GetAccountApiAuthAgent(parameters)
                .ConfigureAwait(false);
            return ResultList(_result.Item1, new PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }

        [HttpPost("AddMccZh")]
        public async Task<IActionResult> AddMccZh([FromBody] AccountApiAuthAgentParameters parameters)
        {
            // AgentId is not copied from the parameters, so the new entity's key is left at its
            // default.
            var _info = new AccountApiAuthAgentInfo
            {
                Username = parameters.Username,
                Password = parameters.Password,
                Token = parameters.Token,
                AppId = parameters.AppId,
                AppKey = parameters.AppKey,
                MccAk = parameters.MccAk,
                MccSk = parameters.MccSk,
                BceUser = parameters.BceUser
            };
            var _result = await BaseService.InsertReturnEntityAsync(_info)
                .ConfigureAwait(false);

            return Result(_result);
        }

        [HttpPost("EditMccZh")]
        public async Task<IActionResult> EditMccZh([FromBody] AccountApiAuthAgentParameters parameters)
        {
            // The column selector limits the update to the eight credential columns, and the
            // predicate selects rows by AgentId. The AgentId in the body must therefore identify
            // the record, and all other columns keep their stored values.
            var _result = await BaseService.UpdateAsync(new AccountApiAuthAgentInfo
            {
                Username = parameters.Username,
                Password = parameters.Password,
                Token = parameters.Token,
                AppId = parameters.AppId,
                AppKey = parameters.AppKey,
                MccAk = parameters.MccAk,
                MccSk = parameters.MccSk,
                BceUser = parameters.BceUser
            }, a => new { a.Username, a.Password, a.Token, a.AppId, a.AppKey, a.MccAk, a.MccSk, a.BceUser }, a => a.AgentId == parameters.AgentId).ConfigureAwait(false);

            // The boolean result selects between a success message and a failure message.
            return Result(_result, _result ? "修改成功" : "失败了");
        }
    }
}
