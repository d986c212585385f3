/*
 * Output rows for keyword reports. KeywordMeasureInfo holds the impression, click and cost totals,
 * and each subclass adds the grouping field of one report: an ID, a text, or a date with a text.
 */
using System;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.SummaryData.Output
{
    /// <summary>
    /// 关键词报表行
    /// </summary>
    public class KeywordListInfo : KeywordMeasureInfo
    {
        /// <summary>
        /// These rows derive from KeywordMeasureInfo, not EntityBase, and have no key, so they are
        /// query results rather than mapped tables.
        /// </summary>
        [AntTableColumn(Title = "关键词")]
        public string Keyword { get; set; }
    }

    /// <summary>
    /// 搜索词报表行
    /// </summary>
    public class KeywordQueryListInfo : KeywordMeasureInfo
    {
        [AntTableColumn(Title = "搜索词")]
        public string Query { get; set; }
    }

    /// <summary>
    /// 账户报表行
    /// </summary>
    public class KeywordAccountListInfo : KeywordMeasureInfo
    {
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
    }

    /// <summary>
    /// 计划报表行
    /// </summary>
    public class KeywordPlanListInfo : KeywordMeasureInfo
    {
        [AntTableColumn(Title = "计划ID")]
        public long PlanId { get; set; }
    }

    /// <summary>
    /// 单元报表行
    /// </summary>
    public class KeywordUnitListInfo : KeywordMeasureInfo
    {
        [AntTableColumn(Title = "单元ID")]
        public long UnitId { get; set; }
    }

    /// <summary>
    /// 关键词流水（按日）报表行
    /// </summary>
    public class KeywordWaterListInfo : KeywordMeasureInfo
    {
        /// <summary>
        /// Water rows group by day and text together, so one keyword gives one row for each date.
        /// </summary>
        [AntTableColumn(Title = "日期")]
        public DateTime Date { get; set; }
        [AntTableColumn(Title = "关键词")]
        public string Keyword { get; set; }
    }

    /// <summary>
    /// 搜索词流水（按日）报表行
    /// </summary>
    public class KeywordQueryWaterListInfo : KeywordMeasureInfo
    {
        [AntTableColumn(Title = "日期")]
        public DateTime Date { get; set; }
        [AntTableColumn(Title = "搜索词")]
        public string Query { get; set; }
    }

    /// <summary>
    /// 汇总的投放数据（各报表行的末几列）
    /// </summary>
    public class KeywordMeasureInfo
    {
        /// <summary>
        /// Impression and Click are int, as in DayInfoBase, so totals map from the daily rows
        /// without conversion.
        /// </summary>
        [AntTableColumn(Title = "展现")]
        public int Impression { get; set; }
        [AntTableColumn(Title = "点击")]
        public int Click { get; set; }
        [AntTableColumn(Title = "消费")]
        public decimal Cost { get; set; }
    }
}
