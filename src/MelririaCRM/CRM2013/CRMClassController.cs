/*
 * Returns CRM class records filtered by parent. The GET action binds CRMClassWhere from the query
 * string and passes a ParentId equality predicate to the injected service. The result goes
 * straight to ResultList with no paging data.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaCRM2013;
using OA.Core.QueryViewModels;
using OA.Core.Services;
using OA.WebApi.Filter.HttpResultFilter;

namespace OA.WebApi.Controllers.v1.MelririaCRM.CRM2013
{
    public class CRMClassController : V1BaseController<CRMClassInfo, CRMClassWhere>
    {
        /// <summary>Initializes a new instance of the <see cref="CRMClassController" /> class.</summary>
        /// <param name="melririaCRM2013ServiceBase">The melriria CRM2013 service base.</param>
        public CRMClassController(MelririaCRM2013ServiceBase<CRMClassInfo> melririaCRM2013ServiceBase)
        {
            this.BaseService = melririaCRM2013ServiceBase;
        }
        public override async Task<IActionResult> Get([FromQuery] CRMClassWhere parameters)
        {
            // Only rows whose ParentId exactly equals the requested value are returned. The
            // arguments true and 180 go to GetListAsync unchanged, so their effect depends on that
            // method.
            var _result = await BaseService.GetListAsync(a => a.ParentId == parameters.ParentId, true, 180).ConfigureAwait(false);
            return this.ResultList(_result);
        }
    }

    public class CRMClassWhere : BaseQueryParameters
    {
        /// <summary>Gets or sets the parent identifier.</summary>
        [System.ComponentModel.DataAnnotations.Required]
        public long ParentId { get; set; }

    }
}
