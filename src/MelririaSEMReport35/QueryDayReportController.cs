/*
 * Overrides the inherited Get action so that query day reports come from QueryDayService instead
 * of the generic base service. The result tuple is split into the row list and the second element,
 * which goes into PaginationBase with the requested page number and size.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaSEMReport35;
using OA.Core.QueryViewModels.MelririaSEMReport35;
using OA.Core.Services;
using OA.Core.Services.MelririaSEM35;
using OA.WebApi.ViewModles;

namespace OA.WebApi.Controllers.v1.MelririaSEMReport35
{
    public class QueryDayReportController : V1BaseController<QueryDayInfo, QueryDayParameters>
    {
        readonly QueryDayService QueryDayService;
        public QueryDayReportController(MelririaSEMReport35ServiceBase<QueryDayInfo> melririaSEMReport35ServiceBase, QueryDayService QueryDayServiceBase)
        {
            BaseService = melririaSEMReport35ServiceBase;
            QueryDayService = QueryDayServiceBase;
        }
        /// <summary>
        /// Because the controller is closed over QueryDayParameters, this override keeps the same
        /// parameter type as the base Get.
        /// </summary>
        public override async Task<IActionResult> Get([FromQuery] QueryDayParameters parameters)
        {
            var _result = await QueryDayService.GetQueryDayReport(parameters)
                .ConfigureAwait(false);
            return ResultList(_result.Item1, new PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }
    }
}
