/*
 * Sums SearchDayInfo rows from the SummaryData database over a date range, grouped by one
 * dimension at a time, and returns one page of groups with a count. Each public method supplies
 * only a grouping key as an expression and a function turning a key into an output row; GroupAsync
 * runs the shared filter, grouping, sums, ordering and paging, then copies the sums onto those
 * rows. The two Water methods group by Date together with Keyword or Query and sort newest day
 * first.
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
using OA.Core.Entitys.SummaryData;
using OA.Core.Entitys.SummaryData.Output;
using OA.Core.QueryViewModels.SummaryData;

namespace OA.Core.Services.SummaryData
{
    /// <summary>
    /// 关键词汇总：日期范围内的关键词日数据按关键词、搜索词、账户、计划、单元（及按日）分组求和
    /// </summary>
    public class KeywordService : SummaryDataServiceBase<SearchDayInfo>
    {
        public KeywordService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        public Task<(List<KeywordListInfo>, int)> GetKeywordAsync(KeywordWhereInfo where) =>
            GroupAsync(where, a => a.Keyword, key => new KeywordListInfo { Keyword = key });

        public Task<(List<KeywordQueryListInfo>, int)> GetQueryAsync(KeywordWhereInfo where) =>
            GroupAsync(where, a => a.Query, key => new KeywordQueryListInfo { Query = key });

        public Task<(List<KeywordAccountListInfo>, int)> GetAccountAsync(KeywordWhereInfo where) =>
            GroupAsync(where, a => a.AccountId, key => new KeywordAccountListInfo { AccountId = key });

        public Task<(List<KeywordPlanListInfo>, int)> GetPlanAsync(KeywordWhereInfo where) =>
            GroupAsync(where, a => a.PlanId, key => new KeywordPlanListInfo { PlanId = key });

        public Task<(List<KeywordUnitListInfo>, int)> GetUnitAsync(KeywordWhereInfo where) =>
            GroupAsync(where, a => a.UnitId, key => new KeywordUnitListInfo { UnitId = key });

        /// <summary>
        /// The anonymous key yields one row per keyword per day, so the same keyword appears once
        /// for each day it has data.
        /// </summary>
        public Task<(List<KeywordWaterListInfo>, int)> GetKeywordWaterAsync(KeywordWhereInfo where) =>
            GroupAsync(where, a => new { a.Date, a.Keyword }, key => new KeywordWaterListInfo { Date = key.Date, Keyword = key.Keyword }, true);

        public Task<(List<KeywordQueryWaterListInfo>, int)> GetKeywordQueryWaterAsync(KeywordWhereInfo where) =>
            GroupAsync(where, a => new { a.Date, a.Query }, key => new KeywordQueryWaterListInfo { Date = key.Date, Query = key.Query }, true);

        /// <summary>
        /// 分组求和展现、点击、消费；按日的报表日期倒序，其余消费倒序；返回当前页和分组数
        /// </summary>
        private async Task<(List<TRow>, int)> GroupAsync<TKey, TRow>(KeywordWhereInfo where, Expression<Func<SearchDayInfo, TKey>> key, Func<TKey, TRow> row, bool byDay = false) where TRow : KeywordMeasureInfo
        {
            // The using var keeps the connection open until the method returns, after the awaited
            // page has been read.
            using var db = CreateDb();
            // Day is the latest Date in each group; for the day groupings that is the group's own
            // date.
            var groups = db.GetTable<SearchDayInfo>().Where(DateRangeWhere.Create<SearchDayInfo>(where).ToExpression()).GroupBy(key)
                .Select(g => new { g.Key, Day = g.Max(a => a.Date), Impression = g.Sum(a => a.Impression), Click = g.Sum(a => a.Click), Cost = g.Sum(a => a.Cost) });
            // With byDay, groups for day 2 come before day 1, and within one day higher Cost comes
            // first; otherwise only Cost orders the groups.
            var ordered = byDay ? groups.OrderByDescending(g => g.Day).ThenByDescending(g => g.Cost) : groups.OrderByDescending(g => g.Cost);
            // The same where object supplies both the date range and the paging; total is the int
            // returned alongside the page.
            var (page, total) = await ordered.ToPageAsync(where).ConfigureAwait(false);
            // Runs in memory on the page only; the three sums overwrite any measure values row may
            // have set.
            return (page.Select(g =>
            {
                var result = row(g.Key);
                result.Impression = g.Impression;
                result.Click = g.Click;
                result.Cost = g.Cost;
                return result;
            }).ToList(), total);
        }
    }
}
