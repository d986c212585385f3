/*
 * Declares the list, single-item, create, update, delete and column actions of a controller over
 * entity T, with their HTTP verbs and routes. TParameters carries the query filters for the list
 * Get, and Colunms is routed through the custom TxRoute attribute on version v2.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys;
using OA.Core.QueryViewModels;
using OA.WebApi.Filter.HttpResultFilter;
using OA.WebApi.Helper;

namespace OA.WebApi.Controllers
{
    public interface IAntAction<T, TParameters>
        where T : EntityBase, new()
        where TParameters : BaseQueryParameters
    {
        [TxRoute(ApiVersion.v2, "Colunms")]
        [HttpGet]
        IActionResult Colunms();
        /// <summary>Gets a list of entities. </summary>
        [HttpGet]
        Task<IActionResult> Get([FromQuery] TParameters parameters);
        [HttpGet("{id}")]
        Task<IActionResult> Get(long id, string fields = null);
        [HttpPost]
        Task<IActionResult> Post(T model);
        [HttpPut]
        Task<IActionResult> Put(T model);
        [HttpDelete]
        Task<IActionResult> Delete(long id);
    }
}
