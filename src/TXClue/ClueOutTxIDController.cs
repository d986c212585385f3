/*
 * Returns the result of the service's day-count query. GetDayCount binds ClueCurrencyWhereInfo
 * from the query, awaits the service, and returns the rows with pagination built from the
 * requested page and the service's total. The same service is also assigned to BaseService for
 * inherited actions.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys;
using OA.Core.Entitys.TXClue;
using OA.WebApi.Helper;
using OA.WebApi.ViewModles;
using OA.Core.Entitys.TXClue.Output;
using OA.Core.Services.TXClue;
using OA.WebApi.Filter.HttpResultFilter;
using OA.Core.QueryViewModels;

namespace OA.WebApi.Controllers.v1.TXClue
{
    public class ClueOutTxIDController : V1BaseController<ViewV6OA5MFCClueOutTxIDInfo, ClueCurrencyWhereInfo>
    {
        private readonly Core.Services.TXClue.ClueOutTxIDService clueOutTxIDService;

        /// <summary>Initializes a new instance of the <see cref="ClueOutTxIDController" /> class.</summary>
        /// <param name="clueOutTxIDService">TXClue.ClueOutTxIDService</param>
        public ClueOutTxIDController(Core.Services.TXClue.ClueOutTxIDService clueOutTxIDService)
        {
            this.clueOutTxIDService = clueOutTxIDService;
            BaseService = clueOutTxIDService;
        }

        /// <summary>Gets the day count.</summary>
        /// <param name="clueWhereInfo">The clue where information.</param>
        [HttpGet("GetDayCount")]
        public async Task<IActionResult> GetDayCount([FromQuery]ClueCurrencyWhereInfo clueWhereInfo)
        {
            var _result = await this.clueOutTxIDService.GetDayCountAsync(clueWhereInfo).ConfigureAwait(false);
            // Item1 is the row list and Item2 the total row count. Unlike most of the feedback
            // counts, the total here comes from the service rather than being 0.
            return ResultList(_result.Item1, new PaginationBase(clueWhereInfo.PageNo, clueWhereInfo.PageSize, _result.Item2));
        }
    }
}
