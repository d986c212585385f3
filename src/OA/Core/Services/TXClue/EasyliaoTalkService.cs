/*
 * Counts EasyliaoTalkListInfo rows per calendar day of AddTime within the caller's date range and
 * returns every day's count unpaged. The data comes from the OOKFTalkInfo database through its
 * base class, although the class sits in the TXClue namespace.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqToDB;
using LinqToDB.Async;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys.OOKFTalkInfo;
using OA.Core.Entitys.TXClue.Output;
using OA.Core.QueryViewModels;

namespace OA.Core.Services.TXClue
{
    /// <summary>
    /// 每天会话统计
    /// </summary>
    public class EasyliaoTalkService : OOKFTalkInfoServiceBase<EasyliaoTalkListInfo>
    {
        public EasyliaoTalkService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        /// <summary>
        /// 每天会话数
        /// </summary>
        public async Task<List<DayCountInfo>> GetDayCountAsync(ClueCurrencyWhereInfo where)
        {
            using var db = CreateDb();
            // Days with no rows are absent from the list rather than counted as zero.
            return await db.GetTable<EasyliaoTalkListInfo>().InDateRange(where).CountBy(a => a.AddTime.Date, g => new DayCountInfo { Date = g.Key, Count = g.Count() }).ToListAsync().ConfigureAwait(false);
        }
    }
}
