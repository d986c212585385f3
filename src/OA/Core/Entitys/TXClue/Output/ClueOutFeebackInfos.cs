/*
 * Output rows for clue feedback counts grouped by hour, day, dimension, media and brand, plus
 * DayCountInfo for daily clue or session counts and a per-day count for each tracking ID. None
 * derives from EntityBase or has a key, so they are results, not tables.
 */
using System;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.TXClue.Output
{
    /// <summary>
    /// 线索反馈按时统计
    /// </summary>
    public class ClueOutFeebackHourInfo
    {
        /// <summary>
        /// Hour is a plain int; no range is enforced here.
        /// </summary>
        [AntTableColumn(Title = "时段")]
        public int Hour { get; set; }
        [AntTableColumn(Title = "反馈数")]
        public int Count { get; set; }
    }

    /// <summary>
    /// 线索反馈按日统计
    /// </summary>
    public class ClueOutFeebackDateInfo
    {
        [AntTableColumn(Title = "日期")]
        public DateTime Date { get; set; }
        [AntTableColumn(Title = "反馈数")]
        public int Count { get; set; }
    }

    /// <summary>
    /// 线索反馈按维度统计
    /// </summary>
    public class ClueOutFeebackNexInfo
    {
        [AntTableColumn(Title = "维度")]
        public string NexName { get; set; }
        [AntTableColumn(Title = "反馈数")]
        public int Count { get; set; }
    }

    /// <summary>
    /// 线索反馈按媒体来源统计
    /// </summary>
    public class ClueOutFeebackMediaInfo
    {
        [AntTableColumn(Title = "媒体来源")]
        public string MediaName { get; set; }
        [AntTableColumn(Title = "反馈数")]
        public int Count { get; set; }
    }

    /// <summary>
    /// 线索反馈按品牌统计
    /// </summary>
    public class ClueOutFeebackBrandInfo
    {
        [AntTableColumn(Title = "品牌ID")]
        public long BrandId { get; set; }
        [AntTableColumn(Title = "品牌名称")]
        public string BrandName { get; set; }
        [AntTableColumn(Title = "反馈数")]
        public int Count { get; set; }
    }

    /// <summary>
    /// 按日计数（线索、会话）
    /// </summary>
    public class DayCountInfo
    {
        /// <summary>
        /// Unlike ClueOutFeebackDateInfo, whose count is titled as feedback, this count keeps a
        /// neutral title.
        /// </summary>
        [AntTableColumn(Title = "日期")]
        public DateTime Date { get; set; }
        [AntTableColumn(Title = "数量")]
        public int Count { get; set; }
    }

    /// <summary>
    /// 跟踪ID按日统计
    /// </summary>
    public class ClueOutTxIDDayInfo
    {
        /// <summary>
        /// Each row is one tracking ID on one day, so a TxID seen on three days gives three rows.
        /// </summary>
        [AntTableColumn(Title = "跟踪ID")]
        public string TxID { get; set; }
        [AntTableColumn(Title = "日期")]
        public DateTime Date { get; set; }
        [AntTableColumn(Title = "反馈数")]
        public int Count { get; set; }
    }
}
