/*
 * Serves the paged promotion-unit daily report. GetUnitDay passes the query to
 * UnitDayService.GetUnitDayReport, which returns the rows and a total count. The controller wraps
 * these with the request's page number and size into a list result.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaSEMReport35;
using OA.Core.QueryViewModels.MelririaSEMReport35;
using OA.Core.Services;
using OA.Core.Services.MelririaSEM35;
using System;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.SummaryData
{
    /// <summary>
    /// 推广组日报表
    /// </summary>
    /// <Create>2018年10月26日</Create>
    public class UnitDayReportController : V1BaseController<UnitDayInfo, UnitDayParameters>
    {
 
        private readonly UnitDayService unitDayBase;

        public UnitDayReportController(MelririaSEMReport35ServiceBase<UnitDayInfo> repositoryBase ,UnitDayService unitDayBase)
        {
            // The generic report repository becomes BaseService for base-class members; GetUnitDay
            // uses only unitDayBase.
            this.BaseService = repositoryBase;
            this.unitDayBase = unitDayBase;
        }
        /// <summary>
        /// 获取日报表数据
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("UnitDayReport")]
        public async Task<IActionResult> GetUnitDay([FromQuery] UnitDayParameters parameters)
        {
            var _result = await unitDayBase.GetUnitDayReport(parameters).ConfigureAwait(false);
            // Item1 holds the page of rows and Item2 the total count that drives pagination.
            return this.ResultList(_result.Item1, new OA.WebApi.ViewModles.PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }
    }
}
