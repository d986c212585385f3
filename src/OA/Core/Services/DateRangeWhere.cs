/*
 * Builds the SqlSugar condition that limits DayInfoBase rows to the requested dates.
 */
using OA.Core.Entitys;
using OA.Core.QueryViewModels;
using SqlSugar;

namespace OA.Core.Services
{
    /// <summary>
    /// 日报表行的日期范围条件
    /// </summary>
    public static class DateRangeWhere
    {
        /// <summary>
        /// 日期在开始日与结束日（含当天）之间；未设的一端不限
        /// </summary>
        public static Expressionable<T> Create<T>(DateRangeParameters range) where T : DayInfoBase
        {
            // The end is pushed to the next midnight and used as an exclusive bound, so the whole
            // end day is kept. Each bound is added only when it is set.
            var end = range.EndDate?.Date.AddDays(1);
            return Expressionable.Create<T>()
                .AndIF(range.StartDate.HasValue, a => a.Date >= range.StartDate)
                .AndIF(end.HasValue, a => a.Date < end);
        }
    }
}
