/*
 * Handles the newer account management API. Get returns the paged account list from
 * AccountService.GetAccountList, and every other action changes one setting of an account. Each
 * change action follows the same path: it overwrites Id, Name and Ip on the bound parameters with
 * the caller's token identity and request IP. It then passes them to the AccountService method of
 * the same name and turns the boolean result into a success or failure message. All calls share
 * one AccountService instance.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaSEM35;
using OA.Core.QueryViewModels.MelririaSEM35;
using OA.Core.Services.MelririaSEM35;
using OA.WebApi.Helper;

namespace OA.WebApi.Controllers.v1.SummaryData
{
    /// <summary>
    /// <remarks>新版账户管理</remarks>
    /// <Created>2018/11/5</Created>
    /// </summary>
    public class SEMAccountNewController : V1BaseController<ViewOA5MFCGetAccountInfo, AccountParameters>
    {
        private readonly AccountService accountService;

        public SEMAccountNewController(AccountService accountService)
        {
            // The same AccountService serves as BaseService for the base class and as the typed
            // field used by every action below.
            this.BaseService = accountService;
            this.accountService = accountService;
        }

        /// <summary>
        /// 账户管理-新版
        /// </summary>
        /// <param name="parameters">请求参数</param>
        /// <returns></returns>
        [HttpGet]
        public override async Task<IActionResult> Get([FromQuery]AccountParameters parameters)
        {
            var _result = await accountService.GetAccountList(parameters).ConfigureAwait(false);
            // Item2 is the total row count, and the page number and size are echoed back from the
            // request.
            return this.ResultList(_result.Item1, new OA.WebApi.ViewModles.PaginationBase(parameters.PageNo, parameters.PageSize, _result.Item2));
        }

        /// <summary>
        /// 绑定品牌关系
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("BindBrand")]
        public async Task<IActionResult> BindBrand([FromQuery]AccountParameters parameters)
        {
            // Any Id or Name sent in the query string is discarded and replaced by the token's
            // identity, so the service sees the authenticated caller rather than client-supplied
            // values.
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            // Ip comes from the base controller's Ip property, so the service receives the request
            // address along with the caller.
            parameters.Ip = this.Ip;
            var _result = await accountService.BindBrand(parameters).ConfigureAwait(false);
            // Example: a true result returns "修改成功" (changed) and false returns "失败了" (failed);
            // the service's boolean carries no reason for a failure.
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改账户密码
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("EditPassword")]
        public async Task<IActionResult> EditPassword([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // The controller reads no password field itself; it only stamps the caller and
            // forwards the whole parameter object to EditPassword.
            var _result = await accountService.EditPassword(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改账户API额度
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("EditApiBudget")]
        public async Task<IActionResult> EditApiBudget([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // The budget values travel inside the same AccountParameters object and reach
            // EditApiBudget unchanged.
            var _result = await accountService.EditApiBudget(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }



        /// <summary>
        /// 修改账户-对应投手ID
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetEmployee")]
        [RBAC(StructIDs = ",52,")]
        public async Task<IActionResult> SetEmployee([FromQuery]AccountParameters parameters)
        {
            // One of three actions here that carry an RBAC attribute, the others being EditStatus
            // and SetTkStatus; the body itself makes no permission check and is the same as the
            // unrestricted actions.
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            var _result = await accountService.SetEmployee(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        

        /// <summary>
        /// 设置账户状态
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetAccountMasterOut")]
        public async Task<IActionResult> SetAccountMasterOut([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // Shares its summary text with EditStatus and SetTkStatus, but each of the three calls
            // its own service method.
            var _result = await accountService.SetAccountMasterOut(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 设置账户状态
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("EditStatus")]
        [RBAC(StructIDs = ",29,135,")]
        public async Task<IActionResult> EditStatus([FromQuery]AccountParameters parameters)
        {
            // Its RBAC StructIDs value lists two comma-wrapped entries, whereas SetTkStatus lists
            // one.
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            var _result = await accountService.EditStatus(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改账户对应客服组
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetServiceId")]
        public async Task<IActionResult> SetServiceId([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // The service group to assign comes from the query parameters; only the operator
            // fields Id, Name and Ip are overwritten.
            var _result = await accountService.SetServiceId(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改账户对应行业
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetMCC")]
        public async Task<IActionResult> SetMCC([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // As with the other setters, the industry value is not inspected here; SetMCC receives
            // it untouched.
            var _result = await accountService.SetMCC(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改账户对应优化师组
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetTeamId")]
        public async Task<IActionResult> SetTeamId([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // The team to assign reaches SetTeamId through the query parameters; a false result
            // gives only the generic failure text.
            var _result = await accountService.SetTeamId(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改账户对应用途
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetUsageId")]
        public async Task<IActionResult> SetUsageId([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // The usage value is forwarded as bound; the controller adds only the caller's id,
            // name and IP.
            var _result = await accountService.SetUsageId(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改账户对应媒体类型
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetMediaProduct")]
        public async Task<IActionResult> SetMediaProduct([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // SetMediaProduct gets the media type from the query parameters without any change
            // here.
            var _result = await accountService.SetMediaProduct(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改账户对应落地页
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetCheckUrl")]
        public async Task<IActionResult> SetCheckUrl([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // The landing page value is forwarded as received; the controller adds only the
            // caller's id, name and IP.
            var _result = await accountService.SetCheckUrl(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改账户参数：结构自动同步、自动修改账户推广网址
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetAutoSynStruct")]
        public async Task<IActionResult> SetAutoSynStruct([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // Both settings named in the summary, structure auto-sync and automatic promotion URL
            // change, go through this one service call and share one boolean result.
            var _result = await accountService.SetAutoSynStruct(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 设置账户状态
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetTkStatus")]
        [RBAC(StructIDs = ",29,")]
        public async Task<IActionResult> SetTkStatus([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // Guarded by a single RBAC StructIDs entry; otherwise the same stamping and forwarding
            // as the unrestricted setters.
            var _result = await accountService.SetTkStatus(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 百度账户的人工干预操作
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetZdHandle")]
        public async Task<IActionResult> SetZdHandle([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // The manual intervention is still a single boolean service call, so its outcome maps
            // to the same two messages.
            var _result = await accountService.SetZdHandle(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 设置账户标签
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet("SetApiEdition")]
        public async Task<IActionResult> SetApiEdition([FromQuery]AccountParameters parameters)
        {
            parameters.Id = JwtTokenModel.Id;
            parameters.Name = JwtTokenModel.Name;
            parameters.Ip = this.Ip;
            // The summary describes setting an account label; whatever SetApiEdition stores is
            // decided inside the service.
            var _result = await accountService.SetApiEdition(parameters).ConfigureAwait(false);
            return Result(_result, _result ? "修改成功" : "失败了");
        }



    }
}
