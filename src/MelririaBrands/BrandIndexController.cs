using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaBrands;
using OA.Core.QueryViewModels;
using OA.Core.Services;
using OA.WebApi.Filter.HttpResultFilter;

namespace OA.WebApi.Controllers.v1.MelririaBrands
{
    public class BrandIndexController : V1BaseController<BrandIndexInfo, BrandIndexWhere>
    {
        /// <summary>Initializes a new instance of the <see cref="BrandIndexController"/> class.</summary>
        /// <param name="melririaBrandsServiceBase">The melriria brands service base.</param>
        public BrandIndexController(MelririaBrandsServiceBase<BrandIndexInfo> melririaBrandsServiceBase)
        {
            this.BaseService = melririaBrandsServiceBase;
        }
        /// <summary>
        /// Replaces the base list action with a fixed lookup: the first page of 20 brands, ordered
        /// by brand id.
        /// </summary>
        public override async Task<IActionResult> Get([FromQuery] BrandIndexWhere parameters)
        {
            // Rows match on an ordinal, case-sensitive name substring or an exact id, so either
            // field alone is enough; the page number and size in the request are ignored.
            var _result = await BaseService.LoadPageEntitiesAsync(1, 20, a => a.BrandName.Contains(parameters.BrandName, StringComparison.Ordinal) || a.BrandId == parameters.BrandId
            , a => a.BrandId).ConfigureAwait(false);
            // Only the rows are returned, so callers never see the total count.
            return this.ResultList(_result.Item1);
        }
    }

    public class BrandIndexWhere : BaseQueryParameters
    {
        /// <summary>Gets or sets the name of the brand.</summary>
        public string BrandName { get; set; }
        /// <summary>Gets or sets the brand identifier.</summary>
        public long BrandId { get; set; }
    }
}
