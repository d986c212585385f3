/*
 * Query helpers for count reports. They restrict ICountSource rows to a date range, group and
 * order them by a key, then page the grouped rows while also counting every group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using LinqToDB.Async;
using OA.Core.Entitys;
using OA.Core.QueryViewModels;

namespace OA.Core.Services
{
    /// <summary>
    /// 统计：日期范围内按键分组计数
    /// </summary>
    public static class CountQueryExtensions
    {
        /// <summary>
        /// 起止日期内的行（含结束日当天）
        /// </summary>
        public static IQueryable<T> InDateRange<T>(this IQueryable<T> query, DateRangeParameters where) where T : ICountSource
        {
            var start = where.StartDate;
            // The end date moves to the next midnight and is compared with <, so every time on the
            // end day is included; an EndDate of 15:30 on day D becomes 00:00 on day D+1.
            var end = where.EndDate?.Date.AddDays(1);
            // A null bound is tested inside the expression, so an unset start or end adds no
            // limit.
            return query.Where(a => (start == null || a.AddTime >= start) && (end == null || a.AddTime < end));
        }

        /// <summary>
        /// 按键分组计数，按键排序
        /// </summary>
        public static IQueryable<TRow> CountBy<T, TKey, TRow>(this IQueryable<T> query, Expression<Func<T, TKey>> key, Expression<Func<IGrouping<TKey, T>, TRow>> row)
        {
            // Ordering by key gives the groups a fixed order before ToPageAsync skips rows.
            return query.GroupBy(key).OrderBy(g => g.Key).Select(row);
        }

        /// <summary>
        /// 分页，返回当前页和总数
        /// </summary>
        public static async Task<(List<TRow>, int)> ToPageAsync<TRow>(this IQueryable<TRow> query, BaseQueryParameters where)
        {
            // Counts the whole query, which is every group when it follows CountBy, before the
            // page is taken.
            var total = await query.CountAsync().ConfigureAwait(false);
            var list = await query.Skip((where.PageNo - 1) * where.PageSize).Take(where.PageSize).ToListAsync().ConfigureAwait(false);
            return (list, total);
        }
    }
}
