using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaNEx;
using OA.Core.QueryViewModels;
using OA.Core.Services;
using OA.WebApi.Filter.HttpResultFilter;

namespace OA.WebApi.Controllers.v1.MelririaNEx
{
    public class BrandController : V1BaseController<BrandInfo, BrandWhere>
    {
        /// <summary>Initializes a new instance of the <see cref="BrandController" /> class.</summary>
        /// <param name="melririaNExServiceBase">The melriria n ex service base.</param>
        public BrandController(MelririaNExServiceBase<BrandInfo> melririaNExServiceBase)
        {
            this.BaseService = melririaNExServiceBase;
        }
        /// <summary>
        /// Returns the first page of 20 brands ordered by brand id, ignoring the paging values in
        /// the request.
        /// </summary>
        public override async Task<IActionResult> Get([FromQuery] BrandWhere parameters)
        {
            // A brand matches on an ordinal, case-sensitive substring of Name or an exact BrandId.
            var _result = await BaseService.LoadPageEntitiesAsync(1, 20, a => a.Name.Contains(parameters.BrandName, StringComparison.Ordinal) || a.BrandId == parameters.BrandId
            , a => a.BrandId).ConfigureAwait(false);
            return this.ResultList(_result.Item1);
        }
    }

    public class BrandWhere : BaseQueryParameters
    {
        /// <summary>Gets or sets the name of the brand.</summary>

        /// <value>The name of the brand.</value>
        public string BrandName { get; set; }
        /// <summary>Gets or sets the brand identifier.</summary>
        public long BrandId { get; set; }

    }
}
