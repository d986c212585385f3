/*
 * Daily search data that carries both keyword and search-term text with plan and unit IDs; unlike
 * the report rows, it has no KeywordId.
 */
using OA.WebApi.Helper;

namespace OA.Core.Entitys.SummaryData
{
    /// <summary>
    /// 关键词/搜索词日数据
    /// </summary>
    public class SearchDayInfo : DayInfoBase
    {
        [AntTableColumn(Title = "计划ID")]
        public long PlanId { get; set; }
        [AntTableColumn(Title = "单元ID")]
        public long UnitId { get; set; }
        [AntTableColumn(Title = "关键词")]
        public string Keyword { get; set; }
        [AntTableColumn(Title = "搜索词")]
        public string Query { get; set; }
    }
}
