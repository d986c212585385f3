/*
 * Daily report rows at account, plan, unit, keyword, creative and search-term level. Each adds to
 * DayInfoBase only the IDs that locate its row, and inherits the key, date and measures.
 */
using OA.WebApi.Helper;

namespace OA.Core.Entitys.MelririaSEMReport35
{
    /// <summary>
    /// 账户日报表
    /// </summary>
    public class AccountDayInfo : DayInfoBase
    {
    }

    /// <summary>
    /// 计划日报表
    /// </summary>
    public class PlanDayInfo : DayInfoBase
    {
        /// <summary>
        /// Plan rows add only PlanId, because the account is already in the inherited AccountId.
        /// </summary>
        [AntTableColumn(Title = "计划ID")]
        public long PlanId { get; set; }
    }

    /// <summary>
    /// 推广组日报表
    /// </summary>
    public class UnitDayInfo : DayInfoBase
    {
        [AntTableColumn(Title = "计划ID")]
        public long PlanId { get; set; }
        [AntTableColumn(Title = "单元ID")]
        public long UnitId { get; set; }
    }

    /// <summary>
    /// 关键词日报表
    /// </summary>
    public class WordDayInfo : DayInfoBase
    {
        [AntTableColumn(Title = "计划ID")]
        public long PlanId { get; set; }
        [AntTableColumn(Title = "单元ID")]
        public long UnitId { get; set; }
        /// <summary>
        /// Keyword rows keep both KeywordId and the keyword text, so a report can show the word
        /// without joining the keyword table.
        /// </summary>
        [AntTableColumn(Title = "关键词ID")]
        public long KeywordId { get; set; }
        [AntTableColumn(Title = "关键词")]
        public string Keyword { get; set; }
    }

    /// <summary>
    /// 创意日报表
    /// </summary>
    public class IdeaDayInfo : DayInfoBase
    {
        [AntTableColumn(Title = "计划ID")]
        public long PlanId { get; set; }
        [AntTableColumn(Title = "单元ID")]
        public long UnitId { get; set; }
        [AntTableColumn(Title = "创意ID")]
        public long IdeaId { get; set; }
    }

    /// <summary>
    /// 搜索词日报表
    /// </summary>
    public class QueryDayInfo : DayInfoBase
    {
        [AntTableColumn(Title = "计划ID")]
        public long PlanId { get; set; }
        [AntTableColumn(Title = "单元ID")]
        public long UnitId { get; set; }
        [AntTableColumn(Title = "关键词ID")]
        public long KeywordId { get; set; }
        /// <summary>
        /// Search-term rows tie the query text to a KeywordId, unit and plan; the query itself has
        /// no ID, only text.
        /// </summary>
        [AntTableColumn(Title = "搜索词")]
        public string Query { get; set; }
    }
}
