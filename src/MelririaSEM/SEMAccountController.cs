/*
 * Exposes a lookup of accounts that have ApiStart equal to 1, optionally narrowed by account type
 * and a name prefix. Only the first page of 20 rows is returned, sorted by AccountId with the
 * ordering flag set to false. The injected service is kept both as the inherited BaseService and
 * in a typed field, so this action can call the paging method directly.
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
    public class SEMAccountController : V1BaseController<AccountInfo, BaseQueryParameters>
    {
        private readonly MelririaSEMServiceBase<AccountInfo> melririaSEMServiceBase;

        public SEMAccountController(MelririaSEMServiceBase<AccountInfo> melririaSEMServiceBase)
        {
            BaseService = melririaSEMServiceBase;
            this.melririaSEMServiceBase = melririaSEMServiceBase;
        }

        [HttpGet("GetListByType")]
        public async Task<IActionResult> GetListByType([FromQuery] int mediaId, string name)
        {
            // AndIF adds a clause only when its condition holds. A mediaId of 0 or less, or a null
            // or empty name, adds no filter. For example, mediaId 3 with name "ab" yields ApiStart
            // == 1 AND AccountType == 3 AND AccountName starting with "ab".
            Expression<System.Func<AccountInfo, bool>> _where = Expressionable.Create<AccountInfo>()
                .And(a => a.ApiStart == 1)
                .AndIF(mediaId > 0, a => a.AccountType == mediaId)
                .AndIF(!string.IsNullOrEmpty(name), a => SqlFunc.StartsWith(a.AccountName, name))
                .ToExpression();
            // Page 1 and size 20 are fixed, so callers cannot request later pages. Only Item1 of
            // the returned tuple reaches the response.
            var _result = await melririaSEMServiceBase.LoadPageEntitiesAsync(1, 20, _where, a => a.AccountId, false)
                .ConfigureAwait(false);

            return ResultList(_result.Item1);
        }
    }
}
