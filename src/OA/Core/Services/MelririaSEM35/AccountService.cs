/*
 * Serves the account list, the error-account list and the rerun applications, and edits single
 * account settings. List methods build optional SqlSugar conditions and page through
 * LoadPageEntitiesAsync, either the inherited one or one on an injected service. Each edit method
 * puts one or two new values into a fresh entity, names those columns in an anonymous-object
 * lambda and hands both to Edit. Edit updates the row with that AccountId and writes a log entry
 * only when a row changed.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys.MelririaSEM35;
using OA.Core.Entitys.MelririaSEMLog;
using OA.Core.QueryViewModels.MelririaSEM35;
using SqlSugar;

namespace OA.Core.Services.MelririaSEM35
{
    /// <summary>
    /// 账户：列表、异常账户、重跑申请与编辑，编辑写账户日志
    /// </summary>
    public class AccountService : MelririaSEM35ServiceBase<ViewOA5MFCGetAccountInfo>
    {
        private readonly MelririaSEM35ServiceBase<ErrorAccountInfo> errorAccountService;
        private readonly MelririaSEM35ServiceBase<ErrorAccountApplyInfo> errorAccountApplyService;
        /// <summary>
        /// Target of the log entries that Edit writes after a successful update.
        /// </summary>
        private readonly MelririaSEMLogServiceBase<AccountLogInfo> accountLogService;

        public AccountService(IConfiguration configuration, IMemoryCache memoryCache, MelririaSEM35ServiceBase<ErrorAccountInfo> errorAccountService, MelririaSEM35ServiceBase<ErrorAccountApplyInfo> errorAccountApplyService, MelririaSEMLogServiceBase<AccountLogInfo> accountLogService) : base(configuration, memoryCache)
        {
            this.errorAccountService = errorAccountService;
            this.errorAccountApplyService = errorAccountApplyService;
            this.accountLogService = accountLogService;
        }

        /// <summary>
        /// 账户列表，新的在前
        /// </summary>
        public Task<(List<ViewOA5MFCGetAccountInfo>, int)> GetAccountList(AccountParameters parameters)
        {
            // AndIF adds a condition only when its flag is true, so IDs of 0 and empty names add
            // nothing, and an all-default request lists every account.
            var where = Expressionable.Create<ViewOA5MFCGetAccountInfo>()
                .AndIF(parameters.AccountId > 0, a => a.AccountId == parameters.AccountId)
                .AndIF(!string.IsNullOrEmpty(parameters.AccountName), a => a.AccountName.Contains(parameters.AccountName))
                .AndIF(parameters.AccountType > 0, a => a.AccountType == parameters.AccountType)
                .AndIF(parameters.BrandId > 0, a => a.BrandId == parameters.BrandId)
                .AndIF(parameters.EmployeeId > 0, a => a.EmployeeId == parameters.EmployeeId)
                .ToExpression();
            // Passes no sort column and isAsc false, leaving the choice of column to the inherited
            // LoadPageEntitiesAsync.
            return LoadPageEntitiesAsync(parameters.PageNo, parameters.PageSize, where, null, false);
        }

        /// <summary>
        /// 异常账户列表，新的在前
        /// </summary>
        public Task<(List<ErrorAccountInfo>, int)> GetErrorAccount(AccountParameters parameters)
        {
            var where = Expressionable.Create<ErrorAccountInfo>()
                .AndIF(parameters.AccountId > 0, a => a.AccountId == parameters.AccountId)
                .AndIF(!string.IsNullOrEmpty(parameters.AccountName), a => a.AccountName.Contains(parameters.AccountName))
                .ToExpression();
            // Sorted by AddTime descending, newest first.
            return errorAccountService.LoadPageEntitiesAsync(parameters.PageNo, parameters.PageSize, where, a => a.AddTime, false);
        }

        /// <summary>
        /// 账户（AccountId，或 AccountIds 逗号分隔）的重跑申请，新的在前
        /// </summary>
        public Task<(List<ErrorAccountApplyInfo>, int)> GetErrorAccountApply(AccountParameters parameters)
        {
            // A string such as "3,5" becomes [3, 5]; null or empty gives an empty list and so no
            // condition.
            var accountIds = IdList.Parse(parameters.AccountIds);
            // AccountId and AccountIds combine with AND when both are set, so AccountId 4 with
            // AccountIds "3,5" matches nothing.
            var where = Expressionable.Create<ErrorAccountApplyInfo>()
                .AndIF(parameters.AccountId > 0, a => a.AccountId == parameters.AccountId)
                .AndIF(accountIds.Count > 0, a => accountIds.Contains(a.AccountId))
                .ToExpression();
            // Newest ApplyTime first.
            return errorAccountApplyService.LoadPageEntitiesAsync(parameters.PageNo, parameters.PageSize, where, a => a.ApplyTime, false);
        }

        /// <summary>
        /// BindBrand with BrandId 7 writes only BrandId and logs 绑定品牌7.
        /// </summary>
        public Task<bool> BindBrand(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { BrandId = p.BrandId }, a => new { a.BrandId }, "绑定品牌" + p.BrandId);

        /// <summary>
        /// The password value stays out of the log message.
        /// </summary>
        public Task<bool> EditPassword(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { Password = p.Password }, a => new { a.Password }, "修改密码");

        public Task<bool> EditApiBudget(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { ApiBudget = p.ApiBudget }, a => new { a.ApiBudget }, "修改API额度为" + p.ApiBudget);

        /// <summary>
        /// SetEmployee with EmployeeId 12 logs 修改投手为12. The other single-column setters below
        /// follow the same pattern with their own message text.
        /// </summary>
        public Task<bool> SetEmployee(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { EmployeeId = p.EmployeeId }, a => new { a.EmployeeId }, "修改投手为" + p.EmployeeId);

        public Task<bool> SetAccountMasterOut(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { MasterOut = p.MasterOut }, a => new { a.MasterOut }, "修改外放状态为" + p.MasterOut);

        public Task<bool> EditStatus(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { Status = p.Status }, a => new { a.Status }, "修改状态为" + p.Status);

        public Task<bool> SetServiceId(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { ServiceId = p.ServiceId }, a => new { a.ServiceId }, "修改客服组为" + p.ServiceId);

        public Task<bool> SetMCC(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { MCC = p.MCC }, a => new { a.MCC }, "修改行业为" + p.MCC);

        public Task<bool> SetTeamId(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { TeamId = p.TeamId }, a => new { a.TeamId }, "修改优化师组为" + p.TeamId);

        public Task<bool> SetUsageId(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { UsageId = p.UsageId }, a => new { a.UsageId }, "修改用途为" + p.UsageId);

        public Task<bool> SetMediaProduct(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { MediaProduct = p.MediaProduct }, a => new { a.MediaProduct }, "修改媒体类型为" + p.MediaProduct);

        public Task<bool> SetCheckUrl(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { CheckUrl = p.CheckUrl }, a => new { a.CheckUrl }, "修改落地页为" + p.CheckUrl);

        /// <summary>
        /// Writes both flags in one update and records them in one log entry.
        /// </summary>
        public Task<bool> SetAutoSynStruct(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { AutoSynStruct = p.AutoSynStruct, AutoEditUrl = p.AutoEditUrl }, a => new { a.AutoSynStruct, a.AutoEditUrl }, $"修改结构自动同步为{p.AutoSynStruct}，自动修改推广网址为{p.AutoEditUrl}");

        public Task<bool> SetTkStatus(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { TkStatus = p.TkStatus }, a => new { a.TkStatus }, "修改拓客状态为" + p.TkStatus);

        public Task<bool> SetZdHandle(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { ZdHandle = p.ZdHandle }, a => new { a.ZdHandle }, "修改人工干预为" + p.ZdHandle);

        public Task<bool> SetApiEdition(AccountParameters p) => Edit(p, new ViewOA5MFCGetAccountInfo { ApiEdition = p.ApiEdition }, a => new { a.ApiEdition }, "修改账户标签为" + p.ApiEdition);

        /// <summary>
        /// 更新账户的指定列，有行变更时写日志（编辑人员、IP）
        /// </summary>
        private async Task<bool> Edit(AccountParameters parameters, ViewOA5MFCGetAccountInfo entity, Expression<Func<ViewOA5MFCGetAccountInfo, object>> columns, string message)
        {
            // columns names which of entity's properties are written. entity carries only those
            // values, and its other properties keep their defaults. The row is chosen by
            // parameters.AccountId.
            var result = await UpdateAsync(entity, columns, a => a.AccountId == parameters.AccountId).ConfigureAwait(false);
            // When no row matched, for example for an unknown AccountId, no log entry is written
            // and false is returned.
            if (result)
            {
                // The editor's Id, Name and Ip come from the parameters. The log insert is a
                // separate call made after the update, so an exception here arrives once the
                // update has already happened.
                await accountLogService.InsertReturnEntityAsync(new AccountLogInfo { OperationId = parameters.AccountId, OperationMsg = message, EmployeeId = parameters.Id, EmployeeName = parameters.Name, OperationIp = parameters.Ip }).ConfigureAwait(false);
            }
            return result;
        }
    }
}
