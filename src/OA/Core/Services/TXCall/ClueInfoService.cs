/*
 * Counts ClueInfoInfo rows in the TXCall database per calendar day of AddTime within the caller's
 * date range, returning one page of day counts with a total.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqToDB;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys.TXCall;
using OA.Core.Entitys.TXClue.Output;
using OA.Core.QueryViewModels;

namespace OA.Core.Services.TXCall
{
    /// <summary>
    /// 线索日报
    /// </summary>
    public class ClueInfoService : TXCallServiceBase<ClueInfoInfo>
    {
        public ClueInfoService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        /// <summary>
        /// 每天线索数，分页
        /// </summary>
        public async Task<(List<DayCountInfo>, int)> GetDayCountAsync(ClueCurrencyWhereInfo where)
        {
            using var db = CreateDb();
            // Uses the same per-day grouping as EasyliaoTalkService, but paged through ToPageAsync
            // using the same where object that holds the date range.
            return await db.GetTable<ClueInfoInfo>().InDateRange(where).CountBy(a => a.AddTime.Date, g => new DayCountInfo { Date = g.Key, Count = g.Count() }).ToPageAsync(where).ConfigureAwait(false);
        }
    }
}
