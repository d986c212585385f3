/*
 * Overrides the inherited Get action so that idea day reports come from IdeaDayService rather than
 * the generic base service. The rows are returned with pagination metadata built from the
 * requested page number and size plus the second element of the service's tuple.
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
    public class IdeaDayReportController : V1BaseController<IdeaDayInfo, IdeaDayParameters>
    {
        readonly IdeaDayService IdeaDayService;
        public IdeaDayReportController(MelririaSEMReport35ServiceBase<IdeaDayInfo> melririaSEMReport35ServiceBase, IdeaDayService IdeaDayServiceBase)
        {
            BaseService = melririaSEMReport35ServiceBase;
            IdeaDayService = IdeaDayServiceBase;
        }
        public override async Task<IActionResult> Get([FromQuery] IdeaDayParameters parameters)
        {
            var _result = await IdeaDayService.GetIdeaDayReport(parameters)
                .ConfigureAwait(false);

            // Item1 carries the report rows, and Item2 feeds the pagination object alongside the
            // caller's PageNo and PageSize.
            return ResultList(_result.Item1, new PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }
    }
}
