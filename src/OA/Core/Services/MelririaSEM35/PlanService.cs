/*
 * Lists plans from the MelririaSEM35 database and changes one or two plan fields at a time,
 * writing a log row to the MelririaSEMLog database after each successful change. GetPlanList turns
 * the optional filters into one expression and hands it to the base class for paging. Every public
 * edit method builds an entity holding only the new value, names the column or columns to write
 * through a projection lambda, and passes a message to Edit. Edit awaits the update first and
 * starts the log insert only when the update reports true; the two writes go through separate
 * service instances.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using OA.Core.Entitys.MelririaSEM35;
using OA.Core.Entitys.MelririaSEMLog;
using OA.Core.QueryViewModels.MelririaSEM35;
using SqlSugar;

namespace OA.Core.Services.MelririaSEM35
{
    /// <summary>
    /// SEM计划：列表与编辑，编辑写计划日志
    /// </summary>
    public class PlanService : MelririaSEM35ServiceBase<ViewOA5MJEPlanInfo>
    {
        /// <summary>
        /// Writes PlanLogInfo rows through the MelririaSEMLog base, so log rows land in a different
        /// database from the plans this class updates.
        /// </summary>
        private readonly MelririaSEMLogServiceBase<PlanLogInfo> planLogService;

        public PlanService(IConfiguration configuration, IMemoryCache memoryCache, MelririaSEMLogServiceBase<PlanLogInfo> planLogService) : base(configuration, memoryCache)
        {
            this.planLogService = planLogService;
        }

        /// <summary>
        /// 计划列表，新的在前
        /// </summary>
        public Task<(List<ViewOA5MJEPlanInfo>, int)> GetPlanList(PlanParameters parameters)
        {
            // Each AndIF adds its condition only when its test is true, so a zero or negative id
            // or a null or empty name means no filter on that field, and with every filter off all
            // rows match. Example: PlanId 0, AccountId 7, PlanName "abc" gives AccountId == 7 AND
            // PlanName containing "abc".
            var where = Expressionable.Create<ViewOA5MJEPlanInfo>()
                .AndIF(parameters.PlanId > 0, a => a.PlanId == parameters.PlanId)
                .AndIF(parameters.AccountId > 0, a => a.AccountId == parameters.AccountId)
                .AndIF(!string.IsNullOrEmpty(parameters.PlanName), a => a.PlanName.Contains(parameters.PlanName))
                .AndIF(parameters.EmployeeId > 0, a => a.EmployeeId == parameters.EmployeeId)
                .AndIF(parameters.BrandId > 0, a => a.BrandId == parameters.BrandId)
                .AndIF(parameters.NexId > 0, a => a.NexId == parameters.NexId)
                .ToExpression();
            // PageNo and PageSize go straight to the base class, which returns the page rows
            // paired with an int count.
            return LoadPageEntitiesAsync(parameters.PageNo, parameters.PageSize, where, null, false);
        }

        /// <summary>
        /// Every edit method follows one pattern: a new entity carrying only the changed value, a
        /// projection naming the column the update is meant to touch, and a message made of fixed
        /// text followed by the new value. Example: ApiBudget 500 targets the ApiBudget column of
        /// the row with the given PlanId and logs the text followed by "500".
        /// </summary>
        public Task<bool> EditApiBudget(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { ApiBudget = p.ApiBudget }, a => new { a.ApiBudget }, "修改API预算为" + p.ApiBudget);

        public Task<bool> EditPlanFeedType(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { PlanFeedType = p.PlanFeedType }, a => new { a.PlanFeedType }, "修改流量类型为" + p.PlanFeedType);

        /// <summary>
        /// Marks the row by setting IsDelete to 1 instead of removing it; the log message is fixed
        /// text with no value appended. GetPlanList applies no IsDelete condition.
        /// </summary>
        public Task<bool> IsDelete(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { IsDelete = 1 }, a => new { a.IsDelete }, "标记删除");

        public Task<bool> EditPlanInfo(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { PlanName = p.PlanName }, a => new { a.PlanName }, "修改计划名称为" + p.PlanName);

        /// <summary>
        /// The message holds the numeric EmployeeId being assigned, not a name; EditEId in the same
        /// parameters is the person making the edit.
        /// </summary>
        public Task<bool> SetEmployee(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { EmployeeId = p.EmployeeId }, a => new { a.EmployeeId }, "修改负责人为" + p.EmployeeId);

        public Task<bool> EditRemark(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { Remark = p.Remark }, a => new { a.Remark }, "修改备注为" + p.Remark);

        public Task<bool> EditApiCampaignId(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { ApiCampaignId = p.ApiCampaignId }, a => new { a.ApiCampaignId }, "修改活动ID为" + p.ApiCampaignId);

        /// <summary>
        /// Writes two columns in one update and one log row naming both values, e.g. ClassId 3 and
        /// GroupId 8 give a single message containing 3 and 8.
        /// </summary>
        public Task<bool> EditClassAndGroup(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { ClassId = p.ClassId, GroupId = p.GroupId }, a => new { a.ClassId, a.GroupId }, $"修改分类为{p.ClassId}，分组为{p.GroupId}");

        public Task<bool> EditDemandType(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { DemandType = p.DemandType }, a => new { a.DemandType }, "修改需求类型为" + p.DemandType);

        public Task<bool> EditPlanJzType(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { PlanJzType = p.PlanJzType }, a => new { a.PlanJzType }, "修改竞争类型为" + p.PlanJzType);

        public Task<bool> EditPlanJzGrape(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { PlanJzGrape = p.PlanJzGrape }, a => new { a.PlanJzGrape }, "修改竞争档次为" + p.PlanJzGrape);

        public Task<bool> EditJzArea(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { JzArea = p.JzArea }, a => new { a.JzArea }, "修改竞争区域为" + p.JzArea);

        public Task<bool> EditPlanShowUse(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { PlanShowUse = p.PlanShowUse }, a => new { a.PlanShowUse }, "修改显示方式为" + p.PlanShowUse);

        public Task<bool> EditNexId(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { NexId = p.NexId }, a => new { a.NexId }, "修改创始人ID为" + p.NexId);

        public Task<bool> EditPlanShowTerminal(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { PlanShowTerminal = p.PlanShowTerminal }, a => new { a.PlanShowTerminal }, "修改轮显终端为" + p.PlanShowTerminal);

        public Task<bool> EditBrandId(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { BrandId = p.BrandId }, a => new { a.BrandId }, "修改品牌ID为" + p.BrandId);

        public Task<bool> EditPlanXgType(PlanParameters p) => Edit(p, new ViewOA5MJEPlanInfo { PlanXgType = p.PlanXgType }, a => new { a.PlanXgType }, "修改Xg类型为" + p.PlanXgType);

        /// <summary>
        /// 更新计划的指定列，有行变更时写日志（编辑人员、IP）
        /// </summary>
        private async Task<bool> Edit(PlanParameters parameters, ViewOA5MJEPlanInfo entity, Expression<Func<ViewOA5MJEPlanInfo, object>> columns, string message)
        {
            // Only PlanId selects the row; EditEId, EditEName and EditIp are not part of the
            // update and go only into the log.
            var result = await UpdateAsync(entity, columns, a => a.PlanId == parameters.PlanId).ConfigureAwait(false);
            if (result)
            {
                // OperationId holds the plan id, which ties each log row to its plan. If this
                // insert throws, the exception propagates to the caller even though the update has
                // already been applied.
                await planLogService.InsertReturnEntityAsync(new PlanLogInfo { OperationId = parameters.PlanId, OperationMsg = message, EmployeeId = parameters.EditEId, EmployeeName = parameters.EditEName, OperationIp = parameters.EditIp }).ConfigureAwait(false);
            }
            // The update result alone decides the return value; the inserted log entity is
            // discarded.
            return result;
        }
    }
}
