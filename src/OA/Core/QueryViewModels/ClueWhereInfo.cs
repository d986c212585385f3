using System;

namespace OA.Core.QueryViewModels
{
    /// <summary>
    /// 统计查询参数：起止日期（含结束日当天），未给则不限
    /// </summary>
    public class CountWhereInfo : BaseQueryParameters
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    /// <summary>
    /// 线索通用查询参数
    /// </summary>
    public class ClueCurrencyWhereInfo : CountWhereInfo
    {
    }

    /// <summary>
    /// 线索反馈查询参数
    /// </summary>
    public class ClueWhereInfo : CountWhereInfo
    {
    }
}
