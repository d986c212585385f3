/*
 * Query services for the SEM account tables: API authorisation agents, brand change history,
 * rebate details and summaries, and account change history. Each service builds optional AND
 * conditions with SqlSugar's Expressionable and pages the result. The detail lists sort newest
 * first by their date column. Comma-separated ID filters go through IdList.Parse. The rebate
 * summaries group rows in the database and page the groups through
 * CountQueryExtensions.ToPageAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using LinqToDB;
using LinqToDB.Async;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys.MelririaSEM35;
using OA.Core.QueryViewModels.MelririaSEM35;
using SqlSugar;

namespace OA.Core.Services.MelririaSEM35
{
    /// <summary>
    /// 逗号分隔的ID
    /// </summary>
    public static class IdList
    {
        public static List<long> Parse(string ids)
        {
            // Splits on both the ASCII comma and the full-width comma and drops empty pieces, so
            // "1,,2，3" gives [1, 2, 3]. Convert.ToInt64 accepts surrounding spaces but throws
            // FormatException on non-numeric text and OverflowException beyond the long range.
            return string.IsNullOrEmpty(ids) ? new List<long>() : ids.Split(new[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries).Select(a => Convert.ToInt64(a)).ToList();
        }
    }

    /// <summary>
    /// API授权代理
    /// </summary>
    public class AccountApiAuthAgentService : MelririaSEM35ServiceBase<AccountApiAuthAgentInfo>
    {
        public AccountApiAuthAgentService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        public Task<(List<AccountApiAuthAgentInfo>, int)> GetAccountApiAuthAgent(AccountApiAuthAgentParameters parameters)
        {
            // Username matches by substring, while AppId and BceUser must match exactly.
            var where = Expressionable.Create<AccountApiAuthAgentInfo>()
                .AndIF(parameters.AgentId > 0, a => a.AgentId == parameters.AgentId)
                .AndIF(!string.IsNullOrEmpty(parameters.Username), a => a.Username.Contains(parameters.Username))
                .AndIF(!string.IsNullOrEmpty(parameters.AppId), a => a.AppId == parameters.AppId)
                .AndIF(!string.IsNullOrEmpty(parameters.BceUser), a => a.BceUser == parameters.BceUser)
                .ToExpression();
            // No sort column is passed, only the descending direction.
            return LoadPageEntitiesAsync(parameters.PageNo, parameters.PageSize, where, null, false);
        }
    }

    /// <summary>
    /// 账户品牌修改记录
    /// </summary>
    public class AccountBrandHistoryService : MelririaSEM35ServiceBase<AccountBrandHistoryInfo>
    {
        public AccountBrandHistoryService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        public Task<(List<AccountBrandHistoryInfo>, int)> GetAccountBrandHistory(AccountBrandHistoryParameters parameters)
        {
            // Each ID filters only when it is greater than 0.
            var where = Expressionable.Create<AccountBrandHistoryInfo>()
                .AndIF(parameters.AccountId > 0, a => a.AccountId == parameters.AccountId)
                .AndIF(parameters.BrandId > 0, a => a.BrandId == parameters.BrandId)
                .AndIF(parameters.NexId > 0, a => a.NexId == parameters.NexId)
                .ToExpression();
            // Most recent change first.
            return LoadPageEntitiesAsync(parameters.PageNo, parameters.PageSize, where, a => a.AddTime, false);
        }
    }

    /// <summary>
    /// 返点外控详情
    /// </summary>
    public class AccountRebateService : MelririaSEM35ServiceBase<AccountRebateInfo>
    {
        public AccountRebateService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        /// <summary>
        /// 按品牌ID集合、账户ID集合、次级投流ID、百分比查询，新的在前
        /// </summary>
        public Task<(List<AccountRebateInfo>, int)> GetAccountRebateList(AccountRebateParameters parameters)
        {
            // Brand IDs are parsed as long and cast to int to compare with BrandId.
            var brandIds = IdList.Parse(parameters.BrandIds).Select(a => (int)a).ToList();
            var accountIds = IdList.Parse(parameters.AccountIds);
            // A list condition is added only when its list is non-empty, so an empty string means
            // all brands or all accounts; a non-empty list becomes a Contains test against the
            // column.
            var where = Expressionable.Create<AccountRebateInfo>()
                .AndIF(brandIds.Count > 0, a => brandIds.Contains(a.BrandId))
                .AndIF(accountIds.Count > 0, a => accountIds.Contains(a.AccountId))
                .AndIF(parameters.SecondFlowId.HasValue, a => a.SecondFlowId == parameters.SecondFlowId.Value)
                .AndIF(parameters.Percent.HasValue, a => a.Percent == parameters.Percent.Value)
                .ToExpression();
            // Latest ADate first.
            return LoadPageEntitiesAsync(parameters.PageNo, parameters.PageSize, where, a => a.ADate, false);
        }
    }

    /// <summary>
    /// 返点外控统计：日期范围内按品牌、按账户求和
    /// </summary>
    public class AccountRebateSummaryService : MelririaSEM35ServiceBase<AccountRebateInfo>
    {
        public AccountRebateSummaryService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        public Task<(List<ViewOA5MFCAccountRebateInfo>, int)> Brand(AccountRebateSummaryParameters parameters)
        {
            // One row per BrandId with summed Impression, Cost and RebateCost, ordered by BrandId
            // so the pages keep a fixed order.
            return Summary(parameters, rows => rows.GroupBy(a => a.BrandId)
                .Select(g => new ViewOA5MFCAccountRebateInfo { BrandId = g.Key, Impression = g.Sum(a => a.Impression), Cost = g.Sum(a => a.Cost), RebateCost = g.Sum(a => a.RebateCost) })
                .OrderBy(a => a.BrandId));
        }

        public Task<(List<ViewOA5MFCAccountRebateAccountInfo>, int)> Account(AccountRebateSummaryParameters parameters)
        {
            // Groups by AccountId, AccountName and BrandId together, so an account seen under two
            // brands or two names gives two rows.
            return Summary(parameters, rows => rows.GroupBy(a => new { a.AccountId, a.AccountName, a.BrandId })
                .Select(g => new ViewOA5MFCAccountRebateAccountInfo { AccountId = g.Key.AccountId, AccountName = g.Key.AccountName, BrandId = g.Key.BrandId, Impression = g.Sum(a => a.Impression), Cost = g.Sum(a => a.Cost), RebateCost = g.Sum(a => a.RebateCost) })
                .OrderBy(a => a.AccountId));
        }

        /// <summary>
        /// 日期范围内分组，返回当前页和分组总数
        /// </summary>
        private async Task<(List<TRow>, int)> Summary<TRow>(AccountRebateSummaryParameters parameters, Func<IQueryable<AccountRebateInfo>, IQueryable<TRow>> group)
        {
            // The end date becomes the next midnight, an exclusive bound that keeps every row of
            // the end day.
            var endDate = parameters.EndDate?.Date.AddDays(1);
            var where = Expressionable.Create<AccountRebateInfo>()
                .AndIF(parameters.StartDate.HasValue, a => a.ADate >= parameters.StartDate.Value)
                .AndIF(endDate.HasValue, a => a.ADate < endDate.Value)
                .ToExpression();
            // The connection stays open until the awaited ToPageAsync finishes, since both the
            // count and the page query run on it.
            using var db = CreateDb();
            // group receives the date-filtered table and returns the grouped query; the total
            // returned is the number of groups, not of rows.
            return await group(db.GetTable<AccountRebateInfo>().Where(where)).ToPageAsync(parameters).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// 账户变更记录
    /// </summary>
    public class AccountHistoryService : MelririaSEM35ServiceBase<AccountHistoryInfo>
    {
        public AccountHistoryService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        public Task<(List<AccountHistoryInfo>, int)> GetAccountHistoryList(AccountHistoryParameters parameters)
        {
            // Same exclusive next-midnight end bound as in the rebate summary.
            var endDate = parameters.EndDate?.Date.AddDays(1);
            // AccountId filters only when greater than 0, and the date bounds apply to AddTime.
            var where = Expressionable.Create<AccountHistoryInfo>()
                .AndIF(parameters.AccountId > 0, a => a.AccountId == parameters.AccountId)
                .AndIF(parameters.StartDate.HasValue, a => a.AddTime >= parameters.StartDate.Value)
                .AndIF(endDate.HasValue, a => a.AddTime < endDate.Value)
                .ToExpression();
            // Newest AddTime first.
            return LoadPageEntitiesAsync(parameters.PageNo, parameters.PageSize, where, a => a.AddTime, false);
        }
    }
}
