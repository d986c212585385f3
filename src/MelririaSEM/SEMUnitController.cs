/*
 * Lists units, optionally restricted to one plan and to names starting with a given text. When
 * neither filter applies, the expression carries no clauses and the service is asked for units
 * without restriction. The service is stored in both BaseService and a typed field.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaSEM;
using OA.Core.QueryViewModels;
using OA.Core.Services;
using SqlSugar;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.MelririaSEM
{
    public class SEMUnitController : V1BaseController<UnitInfo, BaseQueryParameters>
    {
        private readonly MelririaSEMServiceBase<UnitInfo> melririaSEMServiceBase;

        public SEMUnitController(MelririaSEMServiceBase<UnitInfo> melririaSEMServiceBase)
        {
            BaseService = melririaSEMServiceBase;
            this.melririaSEMServiceBase = melririaSEMServiceBase;
        }

        [HttpGet("GetListByPlan")]
        public async Task<IActionResult> GetListByPlan([FromQuery] int planId, string name)
        {
            // For example, planId 7 with name "Sp" builds PlanId == 7 AND UnitName starting with
            // "Sp". A planId of 0 or less, or a null or empty name, drops that clause.
            Expression<System.Func<UnitInfo, bool>> _where = Expressionable.Create<UnitInfo>()
                .AndIF(planId > 0, a => a.PlanId == planId)
                .AndIF(!string.IsNullOrEmpty(name), a => SqlFunc.StartsWith(a.UnitName, name))
                .ToExpression();
            // No page size, count or ordering arguments are passed, so only the filter shapes the
            // request.
            var _result = await melririaSEMServiceBase.GetListWheresAsync(_where)
                .ConfigureAwait(false);

            return ResultList(_result);
        }
    }
}
