/*
 * Mirrors KfService method for method, counting ViewV6OA5MFCClueOutInfo rows in the TXClue
 * database within the caller's date range by hour, day, NexName, MediaName or brand. Each method
 * filters with InDateRange, groups and counts with CountBy into its own output type, and then
 * loads every group, except the brand query, which returns one page and a total.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqToDB;
using LinqToDB.Async;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys.TXClue;
using OA.Core.Entitys.TXClue.Output;
using OA.Core.QueryViewModels;

namespace OA.Core.Services.TXClue
{
    /// <summary>
    /// 线索反馈统计
    /// </summary>
    public class ClueOutFeebackService : TXClueServiceBase<ViewV6OA5MFCClueOutInfo>
    {
        public ClueOutFeebackService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        /// <summary>
        /// 按时
        /// </summary>
        public async Task<List<ClueOutFeebackHourInfo>> GetHourAsync(ClueWhereInfo where)
        {
            using var db = CreateDb();
            // The hour ignores the date, so each hour bucket sums across every day in the range;
            // at most 24 rows.
            return await db.GetTable<ViewV6OA5MFCClueOutInfo>().InDateRange(where).CountBy(a => a.AddTime.Hour, g => new ClueOutFeebackHourInfo { Hour = g.Key, Count = g.Count() }).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// 按日
        /// </summary>
        public async Task<List<ClueOutFeebackDateInfo>> GetDateAsync(ClueWhereInfo where)
        {
            using var db = CreateDb();
            // One row per calendar day that has rows; empty days are absent rather than zero.
            return await db.GetTable<ViewV6OA5MFCClueOutInfo>().InDateRange(where).CountBy(a => a.AddTime.Date, g => new ClueOutFeebackDateInfo { Date = g.Key, Count = g.Count() }).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// 按维度
        /// </summary>
        public async Task<List<ClueOutFeebackNexInfo>> GetNexAsync(ClueWhereInfo where)
        {
            using var db = CreateDb();
            // A null NexName becomes its own group with a null key.
            return await db.GetTable<ViewV6OA5MFCClueOutInfo>().InDateRange(where).CountBy(a => a.NexName, g => new ClueOutFeebackNexInfo { NexName = g.Key, Count = g.Count() }).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// 按媒体来源
        /// </summary>
        public async Task<List<ClueOutFeebackMediaInfo>> GetMediaAsync(ClueWhereInfo where)
        {
            using var db = CreateDb();
            return await db.GetTable<ViewV6OA5MFCClueOutInfo>().InDateRange(where).CountBy(a => a.MediaName, g => new ClueOutFeebackMediaInfo { MediaName = g.Key, Count = g.Count() }).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// 按品牌，分页
        /// </summary>
        public async Task<(List<ClueOutFeebackBrandInfo>, int)> GetBrandAsync(ClueWhereInfo where)
        {
            using var db = CreateDb();
            // One brand id stored under two names yields two rows, since both fields form the key.
            return await db.GetTable<ViewV6OA5MFCClueOutInfo>().InDateRange(where).CountBy(a => new { a.BrandId, a.BrandName }, g => new ClueOutFeebackBrandInfo { BrandId = g.Key.BrandId, BrandName = g.Key.BrandName, Count = g.Count() }).ToPageAsync(where).ConfigureAwait(false);
        }
    }
}
