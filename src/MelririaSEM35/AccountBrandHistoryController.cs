/*
 * Records and lists brand changes on advertising accounts. Get hands filtering and counting to
 * AccountBrandHistoryService, which returns rows plus a total. InsertAccountBrandHistory builds a
 * history row stamped with the current date and the caller's identity from JwtTokenModel, and
 * inserts it through BaseService. It then writes an account log entry through the separate log
 * service and returns the inserted history row.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using OA.Core.Entitys.MelririaSEM35;
using OA.Core.Entitys.MelririaSEMLog;
using OA.Core.QueryViewModels.MelririaSEM35;
using OA.Core.Services;
using OA.Core.Services.MelririaSEM35;
using OA.WebApi.Helper;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.MelririaSEM35
{
    /// <summary>
    /// 账户品牌修改
    /// </summary>
    public class AccountBrandHistoryController : V1BaseController<AccountBrandHistoryInfo, AccountBrandHistoryParameters>
    {
        private readonly AccountBrandHistoryService accountBrandHistoryService;
        private readonly JwtSettings jwtSettings;
        private readonly MelririaSEMLogServiceBase<AccountLogInfo> melririaSEMLogServiceBase;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="melririaSEM35ServiceBase"></param>
        /// <param name="accountBrandHistoryService"></param>
        /// <param name="options"></param>
        /// <param name="melririaSEMLogServiceBase"></param>
        public AccountBrandHistoryController(MelririaSEM35ServiceBase<AccountBrandHistoryInfo> melririaSEM35ServiceBase, AccountBrandHistoryService accountBrandHistoryService, IOptions<JwtSettings> options, MelririaSEMLogServiceBase<AccountLogInfo> melririaSEMLogServiceBase)
        {
            // InsertAccountBrandHistory inserts through BaseService, so this assignment is what
            // makes that endpoint work.
            BaseService = melririaSEM35ServiceBase;
            this.accountBrandHistoryService = accountBrandHistoryService;
            this.jwtSettings = options.Value;
            this.melririaSEMLogServiceBase = melririaSEMLogServiceBase;
        }

        /// <summary>
        /// 获取账户操作记录
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override async Task<IActionResult> Get([FromQuery] AccountBrandHistoryParameters parameters)
        {
            var _result = await this.accountBrandHistoryService.GetAccountBrandHistory(parameters).ConfigureAwait(false);
            // Item1 is the list of rows and Item2 the total count that PaginationBase reports.
            return ResultList(_result.Item1, new ViewModles.PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }

        /// <summary>
        /// 更新品牌
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("InsertAccountBrandHistory")]
        public async Task<IActionResult> InsertAccountBrandHistory([FromQuery] AccountBrandHistoryParameters parameters)
        {
            // ADate packs the date into one integer in yyyyMMdd form, alongside the separate year,
            // month and day fields. Each part comes from its own DateTime.Now read. The employee
            // ID and name are taken from the caller's token model, not from the query.
            AccountBrandHistoryInfo _info = new AccountBrandHistoryInfo() { AYear = System.DateTime.Now.Year, AMonth = System.DateTime.Now.Month, ADay = System.DateTime.Now.Day, NexId = parameters.NexId, ADate = System.Convert.ToInt32(System.DateTime.Now.ToString("yyyyMMdd")), AddTime = System.DateTime.Now, AccountId = parameters.AccountId, BrandId = parameters.BrandId, EmpolyeeId = JwtTokenModel.Id, EmpolyeeName = JwtTokenModel.Name };
            var _result = await this.BaseService.InsertReturnEntityAsync(_info).ConfigureAwait(false);

            // The log entry is written only after the history insert has returned. OperationId
            // holds the account ID, and the message appends the new brand ID to fixed text.
            await this.melririaSEMLogServiceBase.InsertReturnEntityAsync(new AccountLogInfo() { OperationId = parameters.AccountId, OperationMsg = "修改品牌为为" + parameters.BrandId, EmployeeId = JwtTokenModel.Id, EmployeeName = JwtTokenModel.Name, OperationIp = Ip }).ConfigureAwait(false);

            // The response carries the inserted history entity, not the log entry.
            return Result(_result);
        }
    }
}
