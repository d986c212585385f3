/*
 * Serves keyword reporting over HTTP through report endpoints, each followed by an endpoint
 * returning table column definitions. Each report action passes its bound KeywordWhereInfo to a
 * KeywordService method that returns rows plus a total, then wraps them with a PaginationBase
 * built from the request's PageNo and PageSize. Column actions take no input and build the column
 * list from a fresh instance of a list type. A separate keyword search bypasses KeywordService and
 * queries KeywordInfo entities directly through the injected MelririaSEMServiceBase.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.SummaryData;
using OA.Core.Entitys.SummaryData.Output;
using OA.Core.Entitys.MelririaSEM;
using OA.Core.QueryViewModels;
using OA.Core.QueryViewModels.SummaryData;
using OA.Core.Services;
using OA.Core.Services.SummaryData;
using OA.WebApi.Helper;
using OA.WebApi.ViewModles;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace OA.WebApi.Controllers.v1.SummaryData
{
    /// <summary>
    /// 关键词汇总
    /// </summary>
    public class KeywordSummaryController : V1BaseController<SearchDayInfo, KeywordWhereInfo>
    {
        /// <summary>
        /// Source of every report query; the constructor also sets it as BaseService.
        /// </summary>
        readonly KeywordService keywordService;
        /// <summary>
        /// Used only by GetKeywordSearch, for a direct lookup on KeywordInfo entities.
        /// </summary>
        readonly MelririaSEMServiceBase<KeywordInfo> melririaSEMServiceBase;

        /// <summary>
        /// 构造函数
        /// </summary> 
        /// <param name="keywordService"></param>
        /// <param name="melririaSEMServiceBase"></param>
        public KeywordSummaryController(KeywordService keywordService,
            MelririaSEMServiceBase<KeywordInfo> melririaSEMServiceBase)
        {
            this.keywordService = keywordService;
            BaseService = keywordService;
            this.melririaSEMServiceBase = melririaSEMServiceBase;
        }

        /// <summary>
        /// 执行报表
        /// </summary>
        /// <param name="keywordWhereInfo"></param>
        [HttpGet(nameof(GetKeyword))]
        public async Task<IActionResult> GetKeyword([FromQuery]KeywordWhereInfo keywordWhereInfo)
        {
            (var entities, var totals) = await keywordService.GetKeywordAsync(keywordWhereInfo).ConfigureAwait(false);
            // All report actions share one where-object type, KeywordWhereInfo, so its PageNo and
            // PageSize drive the pagination data for every report here.
            return ResultList(entities, new PaginationBase(keywordWhereInfo.PageNo, keywordWhereInfo.PageSize, totals));
        }

        /// <summary>
        /// 获取表格列
        /// </summary>
        [HttpGet]
        [TxRoute(ApiVersion.v1, nameof(KeywordColunms))]
        public IActionResult KeywordColunms()
        {
            // GetColumns is called with string.Empty on a new instance that carries no data and
            // serves only as the source of the column definitions; the list is returned without
            // pagination data.
            var Columns = new KeywordListInfo().GetColumns(string.Empty);// 获取列
            return ResultList(Columns);
        }

        /// <summary>
        /// 查询词报表
        /// </summary>
        /// <param name="keywordWhereInfo"></param>
        [HttpGet(nameof(GetQuery))]
        public async Task<IActionResult> GetQuery([FromQuery]KeywordWhereInfo keywordWhereInfo)
        {
            (var entities, var totals) = await keywordService.GetQueryAsync(keywordWhereInfo).ConfigureAwait(false);
            // Same tuple shape and pagination wrapping as the keyword report; only the service
            // method differs.
            return ResultList(entities, new PaginationBase(keywordWhereInfo.PageNo, keywordWhereInfo.PageSize, totals));
        }

        /// <summary>
        /// 获取表格列
        /// </summary>
        [HttpGet]
        [TxRoute(ApiVersion.v1, nameof(QueryColunms))]
        public IActionResult QueryColunms()
        {
            var Columns = new KeywordQueryListInfo().GetColumns(string.Empty);// 获取列
            return ResultList(Columns);
        }

        /// <summary>
        /// 关键词搜索
        /// </summary>
        /// <param name="keyword"></param>
        [HttpGet(nameof(GetKeywordSearch))]
        public async Task<IActionResult> GetKeywordSearch([FromQuery] string keyword)
        {
            (var entities, var totals) =  await melririaSEMServiceBase.LoadPageEntitiesAsync(1, 20, a =>a.Keyword.Contains(keyword, StringComparison.Ordinal), a => a.Keyword, false).ConfigureAwait(false);
            // The search above requests page 1 with a page size of 20, filters with Contains using
            // StringComparison.Ordinal on Keyword and orders by Keyword. The total it returns is
            // discarded, so the response holds no pagination data and the action offers no way to
            // ask for a later page.
            return ResultList(entities);
        }

        /// <summary>
        /// 账户报表
        /// </summary>
        /// <param name="keywordWhereInfo"></param>
        [HttpGet(nameof(GetAccount))]
        public async Task<IActionResult> GetAccount([FromQuery]KeywordWhereInfo keywordWhereInfo)
        {
            (var entities, var totals) = await keywordService.GetAccountAsync(keywordWhereInfo).ConfigureAwait(false);
            // Account-level report; paging values again come straight from the request.
            return ResultList(entities, new PaginationBase(keywordWhereInfo.PageNo, keywordWhereInfo.PageSize, totals));
        }

        /// <summary>
        /// 获取表格列
        /// </summary>
        [HttpGet]
        [TxRoute(ApiVersion.v1, nameof(AccountColunms))]
        public IActionResult AccountColunms()
        {
            var Columns = new KeywordAccountListInfo().GetColumns(string.Empty);// 获取列
            return ResultList(Columns);
        }

        /// <summary>
        /// 计划报表
        /// </summary>
        /// <param name="keywordWhereInfo"></param>
        [HttpGet(nameof(GetPlan))]
        public async Task<IActionResult> GetPlan([FromQuery]KeywordWhereInfo keywordWhereInfo)
        {
            (var entities, var totals) = await keywordService.GetPlanAsync(keywordWhereInfo).ConfigureAwait(false);
            return ResultList(entities, new PaginationBase(keywordWhereInfo.PageNo, keywordWhereInfo.PageSize, totals));
        }

        /// <summary>
        /// 获取表格列
        /// </summary>
        [HttpGet]
        [TxRoute(ApiVersion.v1, nameof(PlanColunms))]
        public IActionResult PlanColunms()
        {
            // Each column action instantiates a different list type, so the columns a report
            // exposes come from that type, not from this controller.
            var Columns = new KeywordPlanListInfo().GetColumns(string.Empty);// 获取列
            return ResultList(Columns);
        }

        /// <summary>
        /// 单元报表
        /// </summary>
        /// <param name="keywordWhereInfo"></param>
        [HttpGet(nameof(GetUnit))]
        public async Task<IActionResult> GetUnit([FromQuery]KeywordWhereInfo keywordWhereInfo)
        {
            (var entities, var totals) = await keywordService.GetUnitAsync(keywordWhereInfo).ConfigureAwait(false);
            // Unit-level report built the same way from GetUnitAsync.
            return ResultList(entities, new PaginationBase(keywordWhereInfo.PageNo, keywordWhereInfo.PageSize, totals));
        }

        /// <summary>
        /// 获取表格列
        /// </summary>
        [HttpGet]
        [TxRoute(ApiVersion.v1, nameof(UnitColunms))]
        public IActionResult UnitColunms()
        {
            var Columns = new KeywordUnitListInfo().GetColumns(string.Empty);// 获取列
            return ResultList(Columns);
        }

        /// <summary>
        /// 关键词流水报表
        /// </summary>
        /// <param name="keywordWhereInfo"></param>
        [HttpGet(nameof(GetKeywordWater))]
        public async Task<IActionResult> GetKeywordWater([FromQuery]KeywordWhereInfo keywordWhereInfo)
        {
            (var entities, var totals) = await keywordService.GetKeywordWaterAsync(keywordWhereInfo).ConfigureAwait(false);
            // The totals from the service feed the pagination exactly as in the other reports.
            return ResultList(entities, new PaginationBase(keywordWhereInfo.PageNo, keywordWhereInfo.PageSize, totals));
        }

        /// <summary>
        /// 获取表格列
        /// </summary>
        [HttpGet]
        [TxRoute(ApiVersion.v1, nameof(KeywordWaterColunms))]
        public IActionResult KeywordWaterColunms()
        {
            var Columns = new KeywordWaterListInfo().GetColumns(string.Empty);// 获取列
            return ResultList(Columns);
        }

        /// <summary>
        /// 查询词流水报表
        /// </summary>
        /// <param name="keywordWhereInfo"></param>
        [HttpGet(nameof(GetKeywordQueryWater))]
        public async Task<IActionResult> GetKeywordQueryWater([FromQuery]KeywordWhereInfo keywordWhereInfo)
        {
            (var entities, var totals) = await keywordService.GetKeywordQueryWaterAsync(keywordWhereInfo).ConfigureAwait(false);
            return ResultList(entities, new PaginationBase(keywordWhereInfo.PageNo, keywordWhereInfo.PageSize, totals));
        }

        /// <summary>
        /// 获取表格列
        /// </summary>
        [HttpGet]
        [TxRoute(ApiVersion.v1, nameof(KeywordQueryWaterColunms))]
        public IActionResult KeywordQueryWaterColunms()
        {
            var Columns = new KeywordQueryWaterListInfo().GetColumns(string.Empty);// 获取列
            // Like the other column endpoints this is routed through TxRoute with ApiVersion.v1
            // and the method name, rather than through the HttpGet template used by the report
            // actions.
            return ResultList(Columns);
        }
    }
}
