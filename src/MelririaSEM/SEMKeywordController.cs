/*
 * Serves a keyword prefix search. It passes KeywordId ordering, a false ordering flag, a count
 * argument of 20 and a StartsWith filter on Keyword to the service, then returns the list as
 * received.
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
    public class SEMKeywordController : V1BaseController<KeywordInfo, BaseQueryParameters>
    {
        private readonly MelririaSEMServiceBase<KeywordInfo> melririaSEMServiceBase;

        public SEMKeywordController(MelririaSEMServiceBase<KeywordInfo> melririaSEMServiceBase)
        {
            BaseService = melririaSEMServiceBase;
            this.melririaSEMServiceBase = melririaSEMServiceBase;
        }

        [HttpGet("GetKeywordSearch")]
        public async Task<IActionResult> GetKeywordSearch([FromQuery] string keyword)
        {
            // The prefix filter is applied unconditionally, with the query-string keyword passed
            // straight into SqlFunc.StartsWith, which SqlSugar translates into a SQL prefix match.
            var _result = await melririaSEMServiceBase.GetListWheresAsync(a => a.KeywordId, false, 20, a => SqlFunc.StartsWith(a.Keyword, keyword))
                .ConfigureAwait(false);
            return ResultList(_result);
        }
    }
}
