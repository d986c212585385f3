/*
 * Exposes HTTP GET endpoints for plan records: one paged list query and a series of single-purpose
 * edit actions, each delegating to a PlanService method. Every edit action follows the same
 * sequence. It stamps the bound PlanParameters with the caller's id and name from JwtTokenModel
 * and with the request's Ip. It then passes that object to the service and turns the service's
 * bool into a success or failure message through Result. The list action instead returns the
 * service's rows with a PaginationBase built from the request's paging values and the service's
 * total.
 */
using Microsoft.AspNetCore.Mvc;
using OA.Core.Entitys.MelririaSEM35;
using OA.Core.Entitys.MelririaSEMLog;
using OA.Core.QueryViewModels.MelririaSEM35;
using OA.Core.Services;
using OA.Core.Services.MelririaSEM35;
using OA.WebApi.Helper;
using OA.WebApi.ViewModles;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OA.WebApi.Controllers.v1.MelririaSEM35
{
    /// <summary>
    /// SEM计划
    /// </summary>
    public class SEMPlanNewController : V1BaseController<ViewOA5MJEPlanInfo, PlanParameters>
    {
        /// <summary>
        /// Injected PlanService that every action below calls directly; the constructor also hands
        /// this same instance to the base class as BaseService.
        /// </summary>
        readonly PlanService planService;
        readonly MelririaSEMLogServiceBase<PlanLogInfo> melririaSEMLogServiceBase;
        #region 构造和依赖
        /// <summary>
        /// 构造和依赖
        /// </summary>
        /// <param name="planService"></param>
        /// <param name="melririaSEMLogServiceBase"></param>
        public SEMPlanNewController(PlanService planService, MelririaSEMLogServiceBase<PlanLogInfo> melririaSEMLogServiceBase)
        {
            // BaseService is the base controller's service reference; giving it the same
            // PlanService object as the typed field means the base class and the actions below
            // work against one instance. The actions call through planService because that field
            // is typed as PlanService and exposes the plan-specific methods.
            BaseService = planService;
            this.planService = planService;
            this.melririaSEMLogServiceBase = melririaSEMLogServiceBase;
        }
        #endregion

        /// <summary>
        /// 获取计划列表
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override async Task<IActionResult> Get([FromQuery] PlanParameters parameters)
        {
            (List<ViewOA5MJEPlanInfo> entities, int totals) = await planService.GetPlanList(parameters).ConfigureAwait(false);
            // The service returns the page of rows and the overall count as a tuple; the
            // pagination object echoes the request's PageNo and PageSize unchanged and adds the
            // count. With PageNo 2, PageSize 20 and a total of 45, the response carries 2, 20 and
            // 45 alongside whatever rows the service returned.
            return ResultList(entities, new PaginationBase(parameters.PageNo, parameters.PageSize, totals));
        }


        /// <summary>
        /// 修改api预算
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet(nameof(EditApiBudget))]
        public async Task<IActionResult> EditApiBudget([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            // These assignments run after model binding has filled parameters from the query
            // string, so any EditEId, EditEName or EditIp the client sent is overwritten with
            // server-side values before the service sees them. They must stay ahead of the service
            // call, which receives this same object.
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            // The service reports the outcome only as a bool; no detail about why an update failed
            // reaches this action.
            bool result = await planService.EditApiBudget(parameters).ConfigureAwait(false);
            // true picks the success text and false the failure text; Result receives both the
            // bool and the chosen message.
            return Result(result, result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改计划流量类型
        /// </summary> 
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet(nameof(EditPlanFeedType))]
        public async Task<IActionResult> EditPlanFeedType([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            // Same stamping as in EditApiBudget: the three editor fields come from the token model
            // and request IP, replacing any query-string values.
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            // The controller passes the whole object; which PlanParameters fields a feed-type
            // change reads is decided by the service method.
            bool result = await planService.EditPlanFeedType(parameters).ConfigureAwait(false);
            return Result(result, result ? "修改成功" : "失败了");
        } 

        /// <summary>
        /// 标记删除
        /// </summary> 
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet(nameof(IsDelete))]
        public async Task<IActionResult> IsDelete([FromQuery] PlanParameters parameters)
        {
            // The delete path stamps the same three editor fields as the edit actions, so the
            // service receives the caller's identity and address with the delete request.
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            // Like every action here it is bound with HttpGet and FromQuery, so this state change
            // is triggered by a GET request carrying the plan parameters in the query string.
            bool result = await planService.IsDelete(parameters).ConfigureAwait(false);

            // This action uses its own delete-specific success and failure texts rather than the
            // shared edit messages.
            return Result(result, result ? "删除成功" : "删除失败");
        }

        /// <summary>
        /// 编辑计划信息
        /// </summary> 
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(EditPlanInfo))]
        public async Task<IActionResult> EditPlanInfo([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            // Route templates throughout are nameof the method, so the URL segment for this action
            // is EditPlanInfo; renaming any action method changes the endpoint clients must call.
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            bool result = await planService.EditPlanInfo(parameters).ConfigureAwait(false);
            return Result(result, result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 计划负责人
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(SetEmployee))]
        public async Task<IActionResult> SetEmployee([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            // Assigning the responsible person goes through the same stamped parameters object;
            // which field carries the employee is determined by PlanParameters and the service.
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            bool result = await planService.SetEmployee(parameters).ConfigureAwait(false);
            return Result(result, result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 编辑备注
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(EditRemark))]
        public async Task<IActionResult> EditRemark([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            // Remark editing follows the identical pattern; the bool from the service is the only
            // outcome signal.
            bool result = await planService.EditRemark(parameters).ConfigureAwait(false);
            return Result(result, result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改计划活动ID
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet(nameof(EditApiCampaignId))]
        public async Task<IActionResult> EditApiCampaignId([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            // No value checks run in this action; its only work is stamping the editor fields and
            // forwarding the object.
            bool result = await planService.EditApiCampaignId(parameters).ConfigureAwait(false);

            return Result(result, result ? "修改成功" : "失败了");
        }


        /// <summary>
        /// 编辑计划分类
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpGet(nameof(EditClassAndGroup))]
        public async Task<IActionResult> EditClassAndGroup([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            // Class and group are handled by one endpoint and one service call, so both travel in
            // the single PlanParameters object.
            bool result = await planService.EditClassAndGroup(parameters).ConfigureAwait(false);

            return Result(result, result ? "修改成功" : "失败了");
        }

         

        /// <summary>
        /// 编辑计划需求
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(EditDemandType))]
        public async Task<IActionResult> EditDemandType([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            bool result = await planService.EditDemandType(parameters).ConfigureAwait(false);

            return Result(result, result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 编辑计划竞争类型
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(EditPlanJzType))]
        public async Task<IActionResult> EditPlanJzType([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            // Competition type, grade and area each have a separate endpoint and service method,
            // though all bind the same parameters type.
            bool result = await planService.EditPlanJzType(parameters).ConfigureAwait(false);

            return Result(result, result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改计划竞争档次
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(EditPlanJzGrape))]
        public async Task<IActionResult> EditPlanJzGrape([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            bool result = await planService.EditPlanJzGrape(parameters).ConfigureAwait(false);

            return Result(result, result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改计划竞争区域
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(EditJzArea))]
        public async Task<IActionResult> EditJzArea([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            bool result = await planService.EditJzArea(parameters).ConfigureAwait(false);

            return Result(result, result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改计划显示方式
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(EditPlanShowUse))]
        public async Task<IActionResult> EditPlanShowUse([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            bool result = await planService.EditPlanShowUse(parameters).ConfigureAwait(false);

            return Result(result, result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改计划创始人ID
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(EditNexId))]
        public async Task<IActionResult> EditNexId([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            bool result = await planService.EditNexId(parameters).ConfigureAwait(false);

            return Result(result, result ? "修改成功" : "失败了");
        } 

        /// <summary>
        /// 修改计划轮显终端
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(EditPlanShowTerminal))]
        public async Task<IActionResult> EditPlanShowTerminal([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            bool result = await planService.EditPlanShowTerminal(parameters).ConfigureAwait(false);

            return Result(result, result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改品牌ID
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(EditBrandId))]
        public async Task<IActionResult> EditBrandId([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            // Brand ID changes are stamped and forwarded exactly like the other plan edits.
            bool result = await planService.EditBrandId(parameters).ConfigureAwait(false);

            return Result(result, result ? "修改成功" : "失败了");
        }

        /// <summary>
        /// 修改计划Xg类型
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns> 
        [HttpGet(nameof(EditPlanXgType))]
        public async Task<IActionResult> EditPlanXgType([FromQuery] PlanParameters parameters)
        {
            // 给编辑人员 编辑IP等赋值
            parameters.EditEId = JwtTokenModel.Id;
            parameters.EditEName = JwtTokenModel.Name;
            parameters.EditIp = Ip;
            // Adding another edit action means repeating the three stamping assignments, the
            // service call and the Result mapping, since no shared helper in this class performs
            // them.
            bool result = await planService.EditPlanXgType(parameters).ConfigureAwait(false);

            return Result(result, result ? "修改成功" : "失败了");
        }


    }
}
