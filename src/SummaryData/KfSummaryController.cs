/*
 * Serves customer-service statistics by day, by hour, by dimension, by media source and by brand,
 * each paired with an endpoint that returns column definitions. Every query goes to KfService with
 * the same KfWhereInfo filter. The day, hour, dimension and media endpoints pass 0 as the
 * pagination total. The brand endpoint receives rows and a total from the service. DownDateCount
 * repeats the day query and hands the rows to ExportExcel, using the export factory set in the
 * constructor.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.SummaryData;
using OA.Core.Entitys.SummaryData.Output;
using OA.Core.QueryViewModels.SummaryData;
using OA.Core.Services.SummaryData;
using OA.WebApi.Helper;
using OA.WebApi.ViewModles;
using System.Threading.Tasks;
using Melriria.DotNetCore.Tools.Offices;

namespace OA.WebApi.Controllers.v1.SummaryData
{
    /// <summary>
    /// 客服统计
    /// </summary>
    public class KfSummaryController : V1BaseController<KfBrandNexInfo, KfWhereInfo>
    {

        /// <summary>
        /// Held with its concrete type for the specific count methods. BaseService is assigned the
        /// same instance.
        /// </summary>
        private readonly KfService kfService;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="kfService"></param>
        /// <param name="exportFactory"></param>
        public KfSummaryController(KfService kfService, IExportFactory exportFactory)
        {
            this.kfService = kfService;
            BaseService = kfService;
            // ExportExcel in DownDateCount relies on this factory to produce the spreadsheet.
            this.ExportFactory = exportFactory;
        }


        /// <summary>
        /// 按日统计客服数据
        /// </summary>
        /// <param name="KfWhereInfo"></param>
        /// <returns></returns>
        [HttpGet("GetDateCount")]
        public async Task<IActionResult> GetDateCount([FromQuery] KfWhereInfo KfWhereInfo)
        {
            var _result = await this.kfService.GetDateCountAsync(KfWhereInfo).ConfigureAwait(false);
            // The total passed here is always 0, so this pagination object carries only the
            // requested page number and size.
            return ResultList(_result, new PaginationBase(KfWhereInfo.PageNo, KfWhereInfo.PageSize, 0));
        }

        /// <summary>
        /// 日统计列集合
        /// </summary>
        /// <returns></returns>
        [TxRoute(ApiVersion.v1)]
        [HttpGet]
        public IActionResult DateColunms()
        {
            var _date = new KfDateListInfo().GetColumns();
            return ResultList(_date);
        }

        /// <summary>
        /// 下载客服按日统计信息
        /// </summary>
        /// <param name="KfWhereInfo"></param>
        /// <returns></returns>
        [HttpGet("DownDateCount")]
        public async Task DownDateCount([FromQuery] KfWhereInfo KfWhereInfo)
        {
            // Runs the same query as GetDateCount, so for a given filter the download holds the
            // same rows as the day view.
            var _result = await this.kfService.GetDateCountAsync(KfWhereInfo).ConfigureAwait(false);
            // Uses the same columns as DateColunms, so the spreadsheet headers match the on-screen
            // table. The method returns no IActionResult, so its output comes entirely from
            // ExportExcel.
            await ExportExcel(_result, new KfDateListInfo().GetColumns(), fileName: "每天客服统计").ConfigureAwait(false);
        }

        /// <summary>
        /// 按时
        /// </summary>
        /// <param name="KfWhereInfo"></param>
        /// <returns></returns>
        [HttpGet("GetHourCount")]
        public async Task<IActionResult> GetHourCount([FromQuery] KfWhereInfo KfWhereInfo)
        {
            var _result = await this.kfService.GetHourCountAsync(KfWhereInfo).ConfigureAwait(false);
            // As with the day counts, the total is fixed at 0 rather than taken from the result.
            return ResultList(_result, new PaginationBase(KfWhereInfo.PageNo, KfWhereInfo.PageSize, 0));
        }

        /// <summary>
        /// 按时统计列集合
        /// </summary>
        /// <returns></returns>
        [TxRoute(ApiVersion.v1)]
        [HttpGet]
        public IActionResult HourColunms()
        {
            var _hour = new KfHourListInfo().GetColumns();
            return ResultList(_hour);
        }

        /// <summary>
        /// 维度
        /// </summary>
        /// <param name="KfWhereInfo"></param>
        /// <returns></returns>
        [HttpGet("GetNexCount")]
        public async Task<IActionResult> GetNexCount([FromQuery] KfWhereInfo KfWhereInfo)
        {
            var _result = await this.kfService.GetNexCountAsync(KfWhereInfo).ConfigureAwait(false);
            // The dimension counts also report a total of 0.
            return ResultList(_result, new PaginationBase(KfWhereInfo.PageNo, KfWhereInfo.PageSize, 0));
        }

        /// <summary>
        /// 维度
        /// </summary>
        /// <returns></returns>
        [TxRoute(ApiVersion.v1)]
        [HttpGet]
        public IActionResult NexColunms()
        {
            var _nex = new KfNexListInfo().GetColumns();
            return ResultList(_nex);
        }

        /// <summary>
        /// 媒体来源
        /// </summary>
        /// <param name="KfWhereInfo"></param>
        /// <returns></returns>
        [HttpGet("GetMediaCount")]
        public async Task<IActionResult> GetMediaCount([FromQuery] KfWhereInfo KfWhereInfo)
        {
            var _result = await this.kfService.GetMediaCountAsync(KfWhereInfo).ConfigureAwait(false);
            // The media-source counts also report a total of 0.
            return ResultList(_result, new PaginationBase(KfWhereInfo.PageNo, KfWhereInfo.PageSize, 0));
        }

        /// <summary>
        /// 媒体来源列
        /// </summary>
        /// <returns></returns>
        [TxRoute(ApiVersion.v1)]
        [HttpGet]
        public IActionResult MediaColunms()
        {
            var _media = new KfMediaListInfo().GetColumns();
            return ResultList(_media);
        }

        /// <summary>
        /// 品牌
        /// </summary>
        /// <param name="KfWhereInfo"></param>
        /// <returns></returns>
        [HttpGet("GetBrandCount")]
        public async Task<IActionResult> GetBrandCount([FromQuery] KfWhereInfo KfWhereInfo)
        {
            var _result = await this.kfService.GetBrandCountAsync(KfWhereInfo).ConfigureAwait(false);
            // Only the brand query returns a tuple here: Item1 holds the rows and Item2 a real
            // total for pagination.
            return ResultList(_result.Item1, new PaginationBase(KfWhereInfo.PageNo, KfWhereInfo.PageSize, _result.Item2));
        }

        /// <summary>
        /// 品牌列
        /// </summary>
        /// <returns></returns>
        [TxRoute(ApiVersion.v1)]
        [HttpGet]
        public IActionResult BrandColunms()
        {
            // Column definitions for the brand table come from a fresh KfBrandListInfo instance,
            // independent of any query.
            var _brand = new KfBrandListInfo().GetColumns();
            return ResultList(_brand);
        }
    }
}
