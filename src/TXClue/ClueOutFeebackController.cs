/*
 * Serves clue-output feedback statistics grouped by hour, date, NEx, media and brand. Each
 * Get*Count action binds ClueWhereInfo from the query, awaits the matching service method, and
 * wraps the rows with pagination built from the request's PageNo and PageSize. Each *Colunms
 * action returns the column definitions of the matching output type. One service instance is held
 * both in a typed field, used by these actions, and in BaseService, used by inherited actions.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys;
using OA.Core.Entitys.TXClue;
using OA.Core.Entitys.TXClue.Output;
using OA.Core.QueryViewModels;
using OA.Core.Services.TXClue;
using OA.WebApi.Filter.HttpResultFilter;
using OA.WebApi.Helper;
using OA.WebApi.ViewModles;

namespace OA.WebApi.Controllers.v1.TXClue
{
    public class ClueOutFeebackController : V1BaseController<ViewV6OA5MFCClueOutInfo, ClueWhereInfo>
    {
        /// <summary>
        /// Typed reference kept so the grouping methods can be called directly rather than through
        /// BaseService.
        /// </summary>
        private readonly Core.Services.TXClue.ClueOutFeebackService clueOutFeebackService;

        /// <summary>Initializes a new instance of the <see cref="ClueOutFeebackController" /> class.</summary>
        /// <param name="clueOutFeebackService">TXClue.ClueOutFeebackService</param>
        public ClueOutFeebackController(Core.Services.TXClue.ClueOutFeebackService clueOutFeebackService)
        {
            this.clueOutFeebackService = clueOutFeebackService;
            // Assigning the same instance here lets the inherited base-class actions work against
            // this controller's entity.
            BaseService = clueOutFeebackService;
        }

        /// <summary>Gets the hour count.</summary>
        /// <param name="clueWhereInfo">The clue where information.</param>
        [HttpGet("GetHourCount")]
        public async Task<IActionResult> GetHourCount([FromQuery]ClueWhereInfo clueWhereInfo)
        {
            var _result = await this.clueOutFeebackService.GetHourAsync(clueWhereInfo).ConfigureAwait(false);
            // The total passed is 0, so the pagination reports no row count for hourly results;
            // only the brand action supplies a real total.
            return this.ResultList(_result, new PaginationBase(clueWhereInfo.PageNo, clueWhereInfo.PageSize, 0));
        }

        [TxRoute(ApiVersion.v1, "HourColunms")]
        [HttpGet]
        public IActionResult HourColunms()
        {
            // A new instance is created only to reach GetColumns.
            return this.ResultList(new ClueOutFeebackHourInfo().GetColumns());
        }

        /// <summary>Gets the date count.</summary>
        /// <param name="clueWhereInfo">The clue where information.</param>
        [HttpGet("GetDateCount")]
        public async Task<IActionResult> GetDateCount([FromQuery]ClueWhereInfo clueWhereInfo)
        {
            var _result = await this.clueOutFeebackService.GetDateAsync(clueWhereInfo).ConfigureAwait(false);
            // The date, NEx and media counts also pass a total of 0.
            return this.ResultList(_result, new PaginationBase(clueWhereInfo.PageNo, clueWhereInfo.PageSize, 0));
        }

        [TxRoute(ApiVersion.v1, "DateColunms")]
        [HttpGet]
        public IActionResult DateColunms()
        {
            return this.ResultList(new ClueOutFeebackDateInfo().GetColumns());
        }

        /// <summary>Gets the nex count.</summary>
        /// <param name="clueWhereInfo">The clue where information.</param>
        [HttpGet("GetNexCount")]
        public async Task<IActionResult> GetNexCount([FromQuery]ClueWhereInfo clueWhereInfo)
        {
            var _result = await this.clueOutFeebackService.GetNexAsync(clueWhereInfo).ConfigureAwait(false);
            return this.ResultList(_result, new PaginationBase(clueWhereInfo.PageNo, clueWhereInfo.PageSize, 0));
        }
        [TxRoute(ApiVersion.v1, "NexColunms")]
        [HttpGet]
        public IActionResult NexColunms()
        {
            // Each column action pairs with the count action above it and returns the columns of
            // the same output type.
            return this.ResultList(new ClueOutFeebackNexInfo().GetColumns());
        }

        /// <summary>Gets the meia count.</summary>
        /// <param name="clueWhereInfo">The clue where information.</param>
        [HttpGet("GetMediaCount")]
        public async Task<IActionResult> GetMediaCount([FromQuery]ClueWhereInfo clueWhereInfo)
        {
            var _result = await this.clueOutFeebackService.GetMediaAsync(clueWhereInfo).ConfigureAwait(false);
            return this.ResultList(_result, new PaginationBase(clueWhereInfo.PageNo, clueWhereInfo.PageSize, 0));
        }

        [TxRoute(ApiVersion.v1, "MediaColunms")]
        [HttpGet]
        public IActionResult MediaColunms()
        {
            return this.ResultList(new ClueOutFeebackMediaInfo().GetColumns());
        }

        /// <summary>Gets the brand count.</summary>
        /// <param name="clueWhereInfo">The clue where information.</param>
        [HttpGet("GetBrandCount")]
        public async Task<IActionResult> GetBrandCount([FromQuery]ClueWhereInfo clueWhereInfo)
        {
            var _result = await this.clueOutFeebackService.GetBrandAsync(clueWhereInfo).ConfigureAwait(false);
            // GetBrandAsync returns a tuple: Item1 holds the rows and Item2 the total count, which
            // becomes the pagination total. For example, PageNo 2, PageSize 20 and Item2 45
            // describe page 2 of a 45-row result.
            return this.ResultList(_result.Item1, new PaginationBase(clueWhereInfo.PageNo, clueWhereInfo.PageSize, _result.Item2));
        }
        [TxRoute(ApiVersion.v1, "BrandColunms")]
        [HttpGet]
        public IActionResult BrandColunms()
        {
            return this.ResultList(new ClueOutFeebackBrandInfo().GetColumns());
        }
    }
}
