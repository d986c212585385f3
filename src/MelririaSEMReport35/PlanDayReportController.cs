/*
 * Exposes plan day reports on a separate GetPlanDayReport route rather than overriding Get. The
 * request is delegated to PlanDayService, and its tuple is turned into rows plus pagination
 * metadata from the requested page number and size.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaSEMReport35;
using OA.Core.QueryViewModels;
using OA.Core.QueryViewModels.MelririaSEMReport35;
using OA.Core.Services;
using OA.Core.Services.MelririaSEM35;
using OA.WebApi.ViewModles;
using SqlSugar;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.MelririaSEMReport35
{
    /// <summary>
    /// The base type is closed over BaseQueryParameters, so the inherited actions use those
    /// parameters, and PlanDayParameters apply only to the custom action below.
    /// </summary>
    public class PlanDayReportController : V1BaseController<PlanDayInfo, BaseQueryParameters>
    {
        readonly PlanDayService planDayService;
        public PlanDayReportController(MelririaSEMReport35ServiceBase<PlanDayInfo> melririaSEMReport35ServiceBase, PlanDayService planDayServiceBase)
        {
            BaseService = melririaSEMReport35ServiceBase;
            planDayService = planDayServiceBase;
        }

        [HttpGet("GetPlanDayReport")]
        public async Task<IActionResult> GetPlanDayReport([FromQuery] PlanDayParameters parameters)
        {
            var _result = await planDayService.GetPlanDayReport(parameters)
                .ConfigureAwait(false);

            // Item2 of the tuple is passed to PaginationBase together with the caller's page
            // number and size.
            return ResultList(_result.Item1, new PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }
    }
}
