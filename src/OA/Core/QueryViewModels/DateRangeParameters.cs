/*
 * Adds nullable start and end dates to the paging input.
 */
using System;

namespace OA.Core.QueryViewModels
{
    /// <summary>
    /// 日期范围查询参数：开始、结束日期（含当天），未设的一端不限
    /// </summary>
    public class DateRangeParameters : BaseQueryParameters
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
