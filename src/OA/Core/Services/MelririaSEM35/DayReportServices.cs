/*
 * Daily report services share GetDayReport, which joins the date range, an optional AccountId and
 * the caller's own ID conditions with AND. It returns one page sorted by Date descending. Each
 * subclass binds one DayInfoBase entity and adds only the nullable IDs its parameter type carries;
 * a null ID adds no condition.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys;
using OA.Core.Entitys.MelririaSEMReport35;
using OA.Core.QueryViewModels.MelririaSEMReport35;
using SqlSugar;

namespace OA.Core.Services.MelririaSEM35
{
    /// <summary>
    /// 日报表：按日期范围、账户及调用方给的ID条件筛选，日期倒序分页
    /// </summary>
    public abstract class DayReportServiceBase<T> : MelririaSEMReport35ServiceBase<T> where T : DayInfoBase, new()
    {
        protected DayReportServiceBase(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        /// <summary>
        /// where holds the subclass's own conditions; an empty one, as the account report passes,
        /// adds no restriction.
        /// </summary>
        protected Task<(List<T>, int)> GetDayReport(AccountDayParameters parameters, Expressionable<T> where)
        {
            // Starts from the date condition, so every report is bounded by StartDate and EndDate
            // when they are set. AccountId is added next, and the caller's conditions are appended
            // last with And.
            var range = DateRangeWhere.Create<T>(parameters)
                .AndIF(parameters.AccountId.HasValue, a => a.AccountId == parameters.AccountId)
                .And(where.ToExpression());
            // Newest day first; the total counts every matching row.
            return LoadPageEntitiesAsync(parameters.PageNo, parameters.PageSize, range.ToExpression(), a => a.Date, false);
        }
    }

    /// <summary>
    /// 账户日报表
    /// </summary>
    public class AccountDayService : DayReportServiceBase<AccountDayInfo>
    {
        public AccountDayService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        public Task<(List<AccountDayInfo>, int)> GetAccountDayReport(AccountDayParameters parameters)
        {
            // Account rows need no condition beyond the date range and the account.
            return GetDayReport(parameters, Expressionable.Create<AccountDayInfo>());
        }
    }

    /// <summary>
    /// 计划日报表
    /// </summary>
    public class PlanDayService : DayReportServiceBase<PlanDayInfo>
    {
        public PlanDayService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        public Task<(List<PlanDayInfo>, int)> GetPlanDayReport(PlanDayParameters parameters)
        {
            // PlanId narrows to one plan only when it has a value.
            return GetDayReport(parameters, Expressionable.Create<PlanDayInfo>()
                .AndIF(parameters.PlanId.HasValue, a => a.PlanId == parameters.PlanId));
        }
    }

    /// <summary>
    /// 推广组日报表
    /// </summary>
    public class UnitDayService : DayReportServiceBase<UnitDayInfo>
    {
        public UnitDayService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        public Task<(List<UnitDayInfo>, int)> GetUnitDayReport(UnitDayParameters parameters)
        {
            // PlanId and UnitId are independent: a UnitId alone is enough, and PlanId only narrows
            // further.
            return GetDayReport(parameters, Expressionable.Create<UnitDayInfo>()
                .AndIF(parameters.PlanId.HasValue, a => a.PlanId == parameters.PlanId)
                .AndIF(parameters.UnitId.HasValue, a => a.UnitId == parameters.UnitId));
        }
    }

    /// <summary>
    /// 关键词日报表
    /// </summary>
    public class WordDayService : DayReportServiceBase<WordDayInfo>
    {
        public WordDayService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        public Task<(List<WordDayInfo>, int)> GetWordDayReport(WordDayParameters parameters)
        {
            // The word and search-term reports filter on the same three IDs; only the entity
            // differs.
            return GetDayReport(parameters, Expressionable.Create<WordDayInfo>()
                .AndIF(parameters.PlanId.HasValue, a => a.PlanId == parameters.PlanId)
                .AndIF(parameters.UnitId.HasValue, a => a.UnitId == parameters.UnitId)
                .AndIF(parameters.KeywordId.HasValue, a => a.KeywordId == parameters.KeywordId));
        }
    }

    /// <summary>
    /// 创意日报表
    /// </summary>
    public class IdeaDayService : DayReportServiceBase<IdeaDayInfo>
    {
        public IdeaDayService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        public Task<(List<IdeaDayInfo>, int)> GetIdeaDayReport(IdeaDayParameters parameters)
        {
            // Uses IdeaId in place of KeywordId.
            return GetDayReport(parameters, Expressionable.Create<IdeaDayInfo>()
                .AndIF(parameters.PlanId.HasValue, a => a.PlanId == parameters.PlanId)
                .AndIF(parameters.UnitId.HasValue, a => a.UnitId == parameters.UnitId)
                .AndIF(parameters.IdeaId.HasValue, a => a.IdeaId == parameters.IdeaId));
        }
    }

    /// <summary>
    /// 搜索词日报表
    /// </summary>
    public class QueryDayService : DayReportServiceBase<QueryDayInfo>
    {
        public QueryDayService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        public Task<(List<QueryDayInfo>, int)> GetQueryDayReport(QueryDayParameters parameters)
        {
            // KeywordId here is the property declared on QueryDayParameters itself.
            return GetDayReport(parameters, Expressionable.Create<QueryDayInfo>()
                .AndIF(parameters.PlanId.HasValue, a => a.PlanId == parameters.PlanId)
                .AndIF(parameters.UnitId.HasValue, a => a.UnitId == parameters.UnitId)
                .AndIF(parameters.KeywordId.HasValue, a => a.KeywordId == parameters.KeywordId));
        }
    }
}
