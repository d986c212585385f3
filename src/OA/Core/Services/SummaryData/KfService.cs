/*
 * Counts KfBrandNexInfo rows from the SummaryData database within the caller's date range, grouped
 * by day, hour of day, NexName, MediaName or brand. Every method follows one chain: open a
 * connection, filter with InDateRange, group and count with CountBy into an output row, then load
 * every group, or for brands only, one page with a total.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqToDB;
using LinqToDB.Async;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys.SummaryData;
using OA.Core.Entitys.SummaryData.Output;
using OA.Core.QueryViewModels.SummaryData;

namespace OA.Core.Services.SummaryData
{
    /// <summary>
    /// 客服统计
    /// </summary>
    public class KfService : SummaryDataServiceBase<KfBrandNexInfo>
    {
        public KfService(IConfiguration configuration, IMemoryCache memoryCache) : base(configuration, memoryCache)
        {
        }

        /// <summary>
        /// 按日
        /// </summary>
        public async Task<List<KfDateListInfo>> GetDateCountAsync(KfWhereInfo where)
        {
            using var db = CreateDb();
            // AddTime.Date drops the time of day, so all rows from one calendar day form one
            // group; days with no rows produce no entry, not a zero.
            return await db.GetTable<KfBrandNexInfo>().InDateRange(where).CountBy(a => a.AddTime.Date, g => new KfDateListInfo { Date = g.Key, Count = g.Count() }).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// 按时
        /// </summary>
        public async Task<List<KfHourListInfo>> GetHourCountAsync(KfWhereInfo where)
        {
            using var db = CreateDb();
            // Hour is 0 to 23 and ignores the date, so a multi-day range adds the days together: 5
            // rows at hour 10 on each of 3 days give one row, Hour 10 with Count 15. At most 24
            // rows come back.
            return await db.GetTable<KfBrandNexInfo>().InDateRange(where).CountBy(a => a.AddTime.Hour, g => new KfHourListInfo { Hour = g.Key, Count = g.Count() }).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// 按维度
        /// </summary>
        public async Task<List<KfNexListInfo>> GetNexCountAsync(KfWhereInfo where)
        {
            using var db = CreateDb();
            // Rows with a null NexName are grouped together into one row with a null key.
            return await db.GetTable<KfBrandNexInfo>().InDateRange(where).CountBy(a => a.NexName, g => new KfNexListInfo { NexName = g.Key, Count = g.Count() }).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// 按媒体来源
        /// </summary>
        public async Task<List<KfMediaListInfo>> GetMediaCountAsync(KfWhereInfo where)
        {
            using var db = CreateDb();
            return await db.GetTable<KfBrandNexInfo>().InDateRange(where).CountBy(a => a.MediaName, g => new KfMediaListInfo { MediaName = g.Key, Count = g.Count() }).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// 按品牌，分页
        /// </summary>
        public async Task<(List<KfBrandListInfo>, int)> GetBrandCountAsync(KfWhereInfo where)
        {
            using var db = CreateDb();
            // Grouping on BrandId and BrandName together means one id stored under two names gives
            // two rows.
            return await db.GetTable<KfBrandNexInfo>().InDateRange(where).CountBy(a => new { a.BrandId, a.BrandName }, g => new KfBrandListInfo { BrandId = g.Key.BrandId, BrandName = g.Key.BrandName, Count = g.Count() }).ToPageAsync(where).ConfigureAwait(false);
        }
    }
}
