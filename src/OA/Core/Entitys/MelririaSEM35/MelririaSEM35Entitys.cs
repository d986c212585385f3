/*
 * Maps the second SEM library: a plan view with budget, ownership and targeting settings, an
 * account view, exception accounts and their rerun requests, account change and brand-change
 * records, API authorization agents, and daily rebate rows per account. The last two classes
 * derive from no base and have no key; they hold rebate totals per brand and per account.
 */
using System;
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.MelririaSEM35
{
    /// <summary>
    /// 推广计划
    /// </summary>
    public class ViewOA5MJEPlanInfo : EntityBase
    {
        /// <summary>
        /// PlanId and AccountId are long, the same type as the plan and account keys in the other
        /// SEM library, while the people, brand and category fields here are int.
        /// </summary>
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "计划ID")]
        public long PlanId { get; set; }
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        [AntTableColumn(Title = "计划名称")]
        public string PlanName { get; set; }
        /// <summary>
        /// ApiBudget is decimal like the cost columns, so budget and cost compare without
        /// conversion; nothing here limits its range.
        /// </summary>
        [AntTableColumn(Title = "API预算")]
        public decimal ApiBudget { get; set; }
        [AntTableColumn(Title = "流量类型")]
        public int PlanFeedType { get; set; }
        /// <summary>
        /// IsDelete is an int marker, not a bool, so any filter must compare it with stored values;
        /// this class gives those values no meaning.
        /// </summary>
        [AntTableColumn(Title = "删除标记")]
        public int IsDelete { get; set; }
        [AntTableColumn(Title = "负责人ID")]
        public int EmployeeId { get; set; }
        [AntTableColumn(Title = "备注")]
        public string Remark { get; set; }
        /// <summary>
        /// ApiCampaignId is the only long among the plan's secondary IDs; ClassId, GroupId and the
        /// type fields below are int.
        /// </summary>
        [AntTableColumn(Title = "活动ID")]
        public long ApiCampaignId { get; set; }
        [AntTableColumn(Title = "分类")]
        public int ClassId { get; set; }
        [AntTableColumn(Title = "分组")]
        public int GroupId { get; set; }
        [AntTableColumn(Title = "需求类型")]
        public int DemandType { get; set; }
        [AntTableColumn(Title = "竞争类型")]
        public int PlanJzType { get; set; }
        [AntTableColumn(Title = "竞争档次")]
        public int PlanJzGrape { get; set; }
        /// <summary>
        /// JzArea is the only free-text targeting field; the other competition and display settings
        /// are int codes whose values this class does not define.
        /// </summary>
        [AntTableColumn(Title = "竞争区域")]
        public string JzArea { get; set; }
        [AntTableColumn(Title = "显示方式")]
        public int PlanShowUse { get; set; }
        [AntTableColumn(Title = "创始人ID")]
        public int NexId { get; set; }
        [AntTableColumn(Title = "轮显终端")]
        public int PlanShowTerminal { get; set; }
        /// <summary>
        /// BrandId is int here, while the brand tables in other libraries key brands by long;
        /// comparing the two widens the int implicitly.
        /// </summary>
        [AntTableColumn(Title = "品牌ID")]
        public int BrandId { get; set; }
        [AntTableColumn(Title = "Xg类型")]
        public int PlanXgType { get; set; }
    }

    /// <summary>
    /// 推广账户（新版账户管理）
    /// </summary>
    public class ViewOA5MFCGetAccountInfo : EntityBase
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        [AntTableColumn(Title = "账户名")]
        public string AccountName { get; set; }
        [AntTableColumn(Title = "媒体")]
        public int AccountType { get; set; }
        [AntTableColumn(Title = "品牌ID")]
        public int BrandId { get; set; }
        public string Password { get; set; }
        [AntTableColumn(Title = "API额度")]
        public decimal ApiBudget { get; set; }
        [AntTableColumn(Title = "投手ID")]
        public int EmployeeId { get; set; }
        /// <summary>
        /// MasterOut, Status, AutoSynStruct, AutoEditUrl, TkStatus and ZdHandle are all int codes,
        /// and this class fixes no values for them.
        /// </summary>
        [AntTableColumn(Title = "主账户外放")]
        public int MasterOut { get; set; }
        [AntTableColumn(Title = "状态")]
        public int Status { get; set; }
        [AntTableColumn(Title = "客服组")]
        public int ServiceId { get; set; }
        [AntTableColumn(Title = "行业")]
        public int MCC { get; set; }
        [AntTableColumn(Title = "优化师组")]
        public int TeamId { get; set; }
        [AntTableColumn(Title = "用途")]
        public int UsageId { get; set; }
        [AntTableColumn(Title = "媒体类型")]
        public int MediaProduct { get; set; }
        /// <summary>
        /// CheckUrl and ApiEdition are the account's only free-text settings; ApiEdition is shown
        /// under the account tag title.
        /// </summary>
        [AntTableColumn(Title = "落地页")]
        public string CheckUrl { get; set; }
        [AntTableColumn(Title = "结构自动同步")]
        public int AutoSynStruct { get; set; }
        [AntTableColumn(Title = "自动修改推广网址")]
        public int AutoEditUrl { get; set; }
        [AntTableColumn(Title = "拓客状态")]
        public int TkStatus { get; set; }
        [AntTableColumn(Title = "人工干预")]
        public int ZdHandle { get; set; }
        [AntTableColumn(Title = "账户标签")]
        public string ApiEdition { get; set; }
    }

    /// <summary>
    /// 异常账户
    /// </summary>
    public class ErrorAccountInfo : EntityBase
    {
        /// <summary>
        /// Id is separate from AccountId, so one account can appear in several exception rows.
        /// </summary>
        [PrimaryKey, Identity]
        public long Id { get; set; }
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        [AntTableColumn(Title = "账户名")]
        public string AccountName { get; set; }
        [AntTableColumn(Title = "异常原因")]
        public string ErrorMsg { get; set; }
        /// <summary>
        /// AddTime has the same name and type as ICountSource.AddTime, but this class does not
        /// implement that interface.
        /// </summary>
        [AntTableColumn(Title = "时间")]
        public DateTime AddTime { get; set; }
    }

    /// <summary>
    /// 异常账户重跑申请
    /// </summary>
    public class ErrorAccountApplyInfo : EntityBase
    {
        /// <summary>
        /// Rerun requests also key on their own Id, so one account may have several requests.
        /// </summary>
        [PrimaryKey, Identity]
        public long Id { get; set; }
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        /// <summary>
        /// ApplyTime, PredictRunTime and RunTime are non-nullable DateTime, so an unset time cannot
        /// be null here; RunStatus is the field that tells the request's state.
        /// </summary>
        [AntTableColumn(Title = "申请时间")]
        public DateTime ApplyTime { get; set; }
        [AntTableColumn(Title = "预计执行时间")]
        public DateTime PredictRunTime { get; set; }
        [AntTableColumn(Title = "执行时间")]
        public DateTime RunTime { get; set; }
        /// <summary>
        /// 1 执行中
        /// </summary>
        [AntTableColumn(Title = "状态")]
        public int RunStatus { get; set; }
        [AntTableColumn(Title = "备注")]
        public string Remark { get; set; }
        /// <summary>
        /// EmployeeId has no column title and sits beside EmployeeName, which is the applicant
        /// shown in the table.
        /// </summary>
        public int EmployeeId { get; set; }
        [AntTableColumn(Title = "申请人")]
        public string EmployeeName { get; set; }
    }

    /// <summary>
    /// 账户变更记录
    /// </summary>
    public class AccountHistoryInfo : EntityBase
    {
        [PrimaryKey, Identity]
        public long Id { get; set; }
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        [AntTableColumn(Title = "变更内容")]
        public string Content { get; set; }
        [AntTableColumn(Title = "操作人")]
        public string EmployeeName { get; set; }
        [AntTableColumn(Title = "时间")]
        public DateTime AddTime { get; set; }
    }

    /// <summary>
    /// API授权代理
    /// </summary>
    public class AccountApiAuthAgentInfo : EntityBase
    {
        /// <summary>
        /// Only Username, AppId and BceUser carry column titles; Password, Token, AppKey, MccAk and
        /// MccSk have none.
        /// </summary>
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "ID")]
        public int AgentId { get; set; }
        [AntTableColumn(Title = "用户名")]
        public string Username { get; set; }
        public string Password { get; set; }
        public string Token { get; set; }
        [AntTableColumn(Title = "AppId")]
        public string AppId { get; set; }
        public string AppKey { get; set; }
        public string MccAk { get; set; }
        public string MccSk { get; set; }
        [AntTableColumn(Title = "BCE用户")]
        public string BceUser { get; set; }
    }

    /// <summary>
    /// 账户品牌修改记录
    /// </summary>
    public class AccountBrandHistoryInfo : EntityBase
    {
        /// <summary>
        /// A brand-change row records the BrandId and NexId set for an account. It also holds an
        /// int ADate titled as the date, next to the separate AYear, AMonth and ADay parts, plus
        /// the exact AddTime.
        /// </summary>
        [PrimaryKey, Identity]
        public long Id { get; set; }
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        [AntTableColumn(Title = "品牌ID")]
        public int BrandId { get; set; }
        [AntTableColumn(Title = "创始人ID")]
        public int NexId { get; set; }
        public int AYear { get; set; }
        public int AMonth { get; set; }
        public int ADay { get; set; }
        [AntTableColumn(Title = "日期")]
        public int ADate { get; set; }
        [AntTableColumn(Title = "修改时间")]
        public DateTime AddTime { get; set; }
        /// <summary>
        /// EmpolyeeId and EmpolyeeName keep that spelling, so queries and JSON property names must
        /// use it as written.
        /// </summary>
        public int EmpolyeeId { get; set; }
        [AntTableColumn(Title = "修改人")]
        public string EmpolyeeName { get; set; }
    }

    /// <summary>
    /// 返点外控（账户每日数据）
    /// </summary>
    public class AccountRebateInfo : EntityBase
    {
        /// <summary>
        /// Rebate rows carry their own Id; ADate is a DateTime here, unlike the int ADate of the
        /// brand-change record.
        /// </summary>
        [PrimaryKey, Identity]
        public long Id { get; set; }
        [AntTableColumn(Title = "日期")]
        public DateTime ADate { get; set; }
        [AntTableColumn(Title = "品牌ID")]
        public int BrandId { get; set; }
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        [AntTableColumn(Title = "账户名")]
        public string AccountName { get; set; }
        [AntTableColumn(Title = "次级投流ID")]
        public long SecondFlowId { get; set; }
        [AntTableColumn(Title = "百分比")]
        public decimal Percent { get; set; }
        /// <summary>
        /// Impression is long here and in both rebate report rows, while DayInfoBase uses int for
        /// the same measure.
        /// </summary>
        [AntTableColumn(Title = "曝光")]
        public long Impression { get; set; }
        [AntTableColumn(Title = "消费")]
        public decimal Cost { get; set; }
        [AntTableColumn(Title = "返点金额")]
        public decimal RebateCost { get; set; }
    }

    /// <summary>
    /// 返点外控按品牌统计（报表行）
    /// </summary>
    public class ViewOA5MFCAccountRebateInfo
    {
        /// <summary>
        /// Each instance holds one brand's totals; Impression stays long, matching the daily rebate
        /// row, so summed values need no cast.
        /// </summary>
        [AntTableColumn(Title = "品牌ID")]
        public int BrandId { get; set; }
        [AntTableColumn(Title = "曝光")]
        public long Impression { get; set; }
        [AntTableColumn(Title = "消费")]
        public decimal Cost { get; set; }
        [AntTableColumn(Title = "返点金额")]
        public decimal RebateCost { get; set; }
    }

    /// <summary>
    /// 返点外控按账户统计（报表行）
    /// </summary>
    public class ViewOA5MFCAccountRebateAccountInfo
    {
        /// <summary>
        /// Holds the same totals as the brand row but per account, with AccountName and BrandId
        /// repeated so a report line needs no lookup.
        /// </summary>
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        [AntTableColumn(Title = "账户名")]
        public string AccountName { get; set; }
        [AntTableColumn(Title = "品牌ID")]
        public int BrandId { get; set; }
        [AntTableColumn(Title = "曝光")]
        public long Impression { get; set; }
        [AntTableColumn(Title = "消费")]
        public decimal Cost { get; set; }
        [AntTableColumn(Title = "返点金额")]
        public decimal RebateCost { get; set; }
    }
}
