/*
 * Exposes CRUD endpoints for platform accounts on top of V1BaseController. It replaces the
 * inherited list, detail and delete actions so that they filter by brand or account ID, while save
 * and update call the same service methods the base class does. The query parameters add a
 * required BrandId to the base paging fields.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaMobile;
using OA.Core.QueryViewModels;
using OA.Core.Services;
using OA.WebApi.ViewModles;
using System.ComponentModel.DataAnnotations;

namespace OA.WebApi.Controllers.v1
{
    /// <summary>
    /// 平台账户
    /// </summary>
    public class PlatformAccountResourceParamers : BaseQueryParameters
    {
        /// <summary>
        /// 品牌ID
        /// </summary>
        [Required]
        public long BrandId { get; set; }
    }

    /// <summary>
    /// 平台账户
    /// </summary>
    public class PlatformAccountController : V1BaseController<PlatformAccountInfo, PlatformAccountResourceParamers>
    {
        /// <summary>
        /// The injected mobile service is stored in BaseService, which every action here reads.
        /// </summary>
        public PlatformAccountController(MelririaMobileServiceBase<PlatformAccountInfo> service)
        {
            this.BaseService = service;
        }

        /// <summary>
        /// 平台账户-列表
        /// </summary>
        [HttpGet]
        public override async Task<IActionResult> Get([FromQuery] PlatformAccountResourceParamers parameters)
        {
            // Only accounts of the requested brand are paged, ordered by Addtime; Item1 is the
            // page of rows and Item2 is the total count fed into the pagination block.
            var _result = await BaseService.LoadPageEntitiesAsync(parameters.PageNo, parameters.PageSize, m=>m.BrandId == parameters.BrandId, m => m.Addtime, false).ConfigureAwait(false);
            return ResultList(_result.Item1, pagination: new PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));

        }

        /// <summary>
        /// 平台账户-详情
        /// </summary>
        [HttpGet("{id}")]
        public override async Task<IActionResult> Get(long id, string fields = null)
        {
            // The id route value is matched against AccountId.
            var _result = await BaseService.GetModelAsync(m => m.AccountId == id).ConfigureAwait(false);
            if (_result == null)
            {
                return NotFound();
            }
            return Result(_result);
        }

        /// <summary>
        /// 平台账户-删除
        /// </summary>
        [HttpDelete]
        public override async Task<IActionResult> Delete(long id)
        {
            // Success means exactly one row was removed; no matching row (0) or several matches
            // both report false.
            var _result = (await BaseService.DeleteAsync(m => m.AccountId == id).ConfigureAwait(false)) == 1;
            return Result(_result);
        }

        /// <summary>
        /// 平台账户-保存
        /// </summary>
        [HttpPost]
        public override async Task<IActionResult> Post(PlatformAccountInfo model)
        {
            var _result = await BaseService.InsertReturnEntityAsync(model).ConfigureAwait(false);
            return Result(_result);
        }

        /// <summary>
        /// 平台账户-更新
        /// </summary>
        [HttpPut]
        public override async Task<IActionResult> Put(PlatformAccountInfo model)
        {
            var _result = await BaseService.UpdateAsync(model).ConfigureAwait(false);
            return Result(_result);
        }
    }
}
