/*
 * Output rows for customer-service inquiry counts, one class per grouping: day, hour, dimension,
 * media source and brand. Each pairs the group value with an int Count.
 */
using System;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.SummaryData.Output
{
    /// <summary>
    /// 客服按日统计
    /// </summary>
    public class KfDateListInfo
    {
        /// <summary>
        /// Date is a full DateTime; this class does not trim the time part itself.
        /// </summary>
        [AntTableColumn(Title = "日期")]
        public DateTime Date { get; set; }
        [AntTableColumn(Title = "咨询量")]
        public int Count { get; set; }
    }

    /// <summary>
    /// 客服按时统计
    /// </summary>
    public class KfHourListInfo
    {
        [AntTableColumn(Title = "时段")]
        public int Hour { get; set; }
        [AntTableColumn(Title = "咨询量")]
        public int Count { get; set; }
    }

    /// <summary>
    /// 客服按维度统计
    /// </summary>
    public class KfNexListInfo
    {
        [AntTableColumn(Title = "维度")]
        public string NexName { get; set; }
        [AntTableColumn(Title = "咨询量")]
        public int Count { get; set; }
    }

    /// <summary>
    /// 客服按媒体来源统计
    /// </summary>
    public class KfMediaListInfo
    {
        [AntTableColumn(Title = "媒体来源")]
        public string MediaName { get; set; }
        [AntTableColumn(Title = "咨询量")]
        public int Count { get; set; }
    }

    /// <summary>
    /// 客服按品牌统计
    /// </summary>
    public class KfBrandListInfo
    {
        /// <summary>
        /// BrandId and BrandName have the same names and types as in KfBrandNexInfo, so grouped
        /// values copy across directly.
        /// </summary>
        [AntTableColumn(Title = "品牌ID")]
        public long BrandId { get; set; }
        [AntTableColumn(Title = "品牌名称")]
        public string BrandName { get; set; }
        [AntTableColumn(Title = "咨询量")]
        public int Count { get; set; }
    }
}
