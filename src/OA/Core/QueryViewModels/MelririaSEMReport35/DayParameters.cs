/*
 * Filter models for the daily report queries, built as a chain in which each level adds one
 * nullable ID to the date range and to the IDs above it. A null ID adds no condition in the day
 * report services, and a set ID is matched exactly.
 */
namespace OA.Core.QueryViewModels.MelririaSEMReport35
{
    /// <summary>
    /// 账户日报表查询参数
    /// </summary>
    public class AccountDayParameters : DateRangeParameters
    {
        public long? AccountId { get; set; }
    }

    /// <summary>
    /// 计划日报表查询参数
    /// </summary>
    public class PlanDayParameters : AccountDayParameters
    {
        public long? PlanId { get; set; }
    }

    /// <summary>
    /// 推广组日报表查询参数
    /// </summary>
    public class UnitDayParameters : PlanDayParameters
    {
        public long? UnitId { get; set; }
    }

    /// <summary>
    /// 关键词日报表查询参数
    /// </summary>
    public class WordDayParameters : UnitDayParameters
    {
        public long? KeywordId { get; set; }
    }

    /// <summary>
    /// 创意日报表查询参数
    /// </summary>
    public class IdeaDayParameters : UnitDayParameters
    {
        public long? IdeaId { get; set; }
    }

    /// <summary>
    /// 搜索词日报表查询参数
    /// </summary>
    public class QueryDayParameters : UnitDayParameters
    {
        /// <summary>
        /// Declared here rather than inherited, because this class derives from UnitDayParameters,
        /// not WordDayParameters.
        /// </summary>
        public long? KeywordId { get; set; }
    }
}
