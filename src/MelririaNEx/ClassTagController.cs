/*
 * Lists the class tags under one father tag. The FatherTagId bound from the query string becomes
 * an equality predicate for the injected service, and the resulting list is returned with no
 * paging data.
 */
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
    public class ClassTagController : V1BaseController<ClassTagInfo, ClassTagWhere>
    {
        /// <summary>Initializes a new instance of the <see cref="ClassTagController" /> class.</summary>
        /// <param name="melririaNExServiceBase">The melriria n ex service base.</param>
        public ClassTagController(MelririaNExServiceBase<ClassTagInfo> melririaNExServiceBase)
        {
            this.BaseService = melririaNExServiceBase;
        }
        public override async Task<IActionResult> Get([FromQuery] ClassTagWhere parameters)
        {
            // Unlike the CRM class lookup, this passes false and int.MaxValue to the service.
            // Because FatherTagId is a plain long, a value of 0 matches tags whose FatherTagId is
            // 0.
            var _result = await BaseService.GetListAsync(a => a.FatherTagId == parameters.FatherTagId, false, int.MaxValue).ConfigureAwait(false);
            return this.ResultList(_result);
        }
    }

    public class ClassTagWhere : BaseQueryParameters
    {
        /// <summary>Gets or sets the father tag identifier.</summary>
        [System.ComponentModel.DataAnnotations.Required]
        public long FatherTagId { get; set; }

    }
}
