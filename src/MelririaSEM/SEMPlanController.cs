/*
 * Lists plans, optionally restricted to one account and to names starting with a given text. When
 * neither filter applies, the expression carries no clauses and the service is asked for plans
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
    public class SEMPlanController : V1BaseController<PlanInfo, BaseQueryParameters>
    {
        private readonly MelririaSEMServiceBase<PlanInfo> melririaSEMServiceBase;

        public SEMPlanController(MelririaSEMServiceBase<PlanInfo> melririaSEMServiceBase)
        {
            BaseService = melririaSEMServiceBase;
            this.melririaSEMServiceBase = melririaSEMServiceBase;
        }

        [HttpGet("GetListByAccount")]
        public async Task<IActionResult> GetListByAccount([FromQuery] int accountId, string name)
        {
            // For example, accountId 5 with name "Br" builds AccountId == 5 AND PlanName starting
            // with "Br". An accountId of 0 or less drops the account clause.
            Expression<System.Func<PlanInfo, bool>> _where = Expressionable.Create<PlanInfo>()
                .AndIF(accountId > 0, a => a.AccountId == accountId)
                .AndIF(!string.IsNullOrEmpty(name), a => SqlFunc.StartsWith(a.PlanName, name))
                .ToExpression();
            // No page size, count or ordering arguments are passed here, unlike the account and
            // keyword lookups.
            var _result = await melririaSEMServiceBase.GetListWheresAsync(_where)
                .ConfigureAwait(false);

            return ResultList(_result);
        }
    }
}
