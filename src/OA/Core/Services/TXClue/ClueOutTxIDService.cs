/*
 * Counts ViewV6OA5MFCClueOutTxIDInfo rows in the TXClue database per TxID per calendar day within
 * the caller's date range, and returns one page of these counts with a total.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqToDB;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys.TXClue;
using OA.Core.Entitys.TXClue.Output;
using OA.Core.QueryViewModels;

namespace OA.Core.Services.TXClue
{
    /// <summary>
    /// 跟踪ID按日统计
    /// </summary>
    public class ClueOutTxIDService : TXClueServiceBase<ViewV6OA5MFCClueOutTxIDInfo>
    {
        public ClueOutTxIDService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        /// <summary>
        /// 每个跟踪ID每天的反馈数，分页
        /// </summary>
        public async Task<(List<ClueOutTxIDDayInfo>, int)> GetDayCountAsync(ClueCurrencyWhereInfo where)
        {
            using var db = CreateDb();
            // The key pairs TxID with the date part of AddTime, so one TxID with rows on 3 days
            // yields 3 rows.
            return await db.GetTable<ViewV6OA5MFCClueOutTxIDInfo>().InDateRange(where).CountBy(a => new { a.TxID, a.AddTime.Date }, g => new ClueOutTxIDDayInfo { TxID = g.Key.TxID, Date = g.Key.Date, Count = g.Count() }).ToPageAsync(where).ConfigureAwait(false);
        }
    }
}
