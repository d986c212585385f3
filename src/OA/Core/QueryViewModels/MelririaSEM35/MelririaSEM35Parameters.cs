/*
 * Request models for plan, account, API agent, brand-history, rebate and account-history queries
 * and edits. Each class adds its own fields to the paging fields of BaseQueryParameters or to the
 * date range of DateRangeParameters. In the list queries shown, an int or long ID becomes a filter
 * only when it is greater than 0. A string becomes a filter only when it is non-empty, and a
 * nullable only when it has a value, so default values mean no filter. Comma-separated ID strings
 * go through IdList.Parse, which accepts both the ASCII and the full-width comma.
 */
namespace OA.Core.QueryViewModels.MelririaSEM35
{
    /// <summary>
    /// 计划查询与编辑参数
    /// </summary>
    public class PlanParameters : BaseQueryParameters
    {
        public long PlanId { get; set; }
        public long AccountId { get; set; }
        public string PlanName { get; set; }
        public decimal ApiBudget { get; set; }
        public int PlanFeedType { get; set; }
        public int EmployeeId { get; set; }
        public string Remark { get; set; }
        public long ApiCampaignId { get; set; }
        public int ClassId { get; set; }
        public int GroupId { get; set; }
        public int DemandType { get; set; }
        public int PlanJzType { get; set; }
        public int PlanJzGrape { get; set; }
        public string JzArea { get; set; }
        public int PlanShowUse { get; set; }
        public int NexId { get; set; }
        public int PlanShowTerminal { get; set; }
        public int BrandId { get; set; }
        public int PlanXgType { get; set; }
        /// <summary>
        /// 编辑人员ID、姓名、IP（控制器赋值）
        /// </summary>
        public int EditEId { get; set; }
        public string EditEName { get; set; }
        public string EditIp { get; set; }
    }

    /// <summary>
    /// 账户查询与编辑参数
    /// </summary>
    public class AccountParameters : BaseQueryParameters
    {
        /// <summary>
        /// Exact-match filter in the account, error-account and rerun-application lists when
        /// greater than 0. The AccountService edit methods also use it as the key of the row to
        /// update and as OperationId of the log entry.
        /// </summary>
        public long AccountId { get; set; }
        /// <summary>
        /// 账户ID，以逗号分隔
        /// </summary>
        public string AccountIds { get; set; }
        /// <summary>
        /// Filters by substring when non-empty, in both the account list and the error-account
        /// list.
        /// </summary>
        public string AccountName { get; set; }
        /// <summary>
        /// Exact-match filter in GetAccountList when greater than 0.
        /// </summary>
        public int AccountType { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// Filters GetAccountList when greater than 0. BindBrand also writes it and appends it to
        /// the log text, so binding brand 7 logs 绑定品牌7.
        /// </summary>
        public int BrandId { get; set; }
        /// <summary>
        /// Written by EditPassword. The log message for that edit is fixed and never includes this
        /// value.
        /// </summary>
        public string Password { get; set; }
        public decimal ApiBudget { get; set; }
        /// <summary>
        /// Filters GetAccountList when greater than 0, and is the value SetEmployee writes.
        /// </summary>
        public int EmployeeId { get; set; }
        /// <summary>
        /// This field and the fields down to ApiEdition are each written by one AccountService
        /// setter, which appends the new value to its log message.
        /// </summary>
        public int MasterOut { get; set; }
        public int Status { get; set; }
        public int ServiceId { get; set; }
        public int MCC { get; set; }
        public int TeamId { get; set; }
        public int UsageId { get; set; }
        public int MediaProduct { get; set; }
        public string CheckUrl { get; set; }
        /// <summary>
        /// Written together with AutoEditUrl in one update by SetAutoSynStruct, which logs both
        /// values in a single message.
        /// </summary>
        public int AutoSynStruct { get; set; }
        public int AutoEditUrl { get; set; }
        public int TkStatus { get; set; }
        public int ZdHandle { get; set; }
        public string ApiEdition { get; set; }
        /// <summary>
        /// 编辑人员ID、姓名、IP（控制器赋值）
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Stored as EmployeeName of the AccountLogInfo that Edit writes; Id becomes its
        /// EmployeeId.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Stored as OperationIp of that same log entry.
        /// </summary>
        public string Ip { get; set; }
    }

    /// <summary>
    /// API授权代理参数
    /// </summary>
    public class AccountApiAuthAgentParameters : BaseQueryParameters
    {
        /// <summary>
        /// Exact-match filter when greater than 0.
        /// </summary>
        public int AgentId { get; set; }
        /// <summary>
        /// Filters by substring when non-empty, while AppId and BceUser must match exactly.
        /// </summary>
        public string Username { get; set; }
        public string Password { get; set; }
        public string Token { get; set; }
        public string AppId { get; set; }
        public string AppKey { get; set; }
        public string MccAk { get; set; }
        public string MccSk { get; set; }
        public string BceUser { get; set; }
    }

    /// <summary>
    /// 账户品牌修改参数
    /// </summary>
    public class AccountBrandHistoryParameters : BaseQueryParameters
    {
        /// <summary>
        /// AccountId, BrandId and NexId each filter the brand history only when greater than 0.
        /// When several are set they combine with AND.
        /// </summary>
        public long AccountId { get; set; }
        public int BrandId { get; set; }
        public int NexId { get; set; }
    }

    /// <summary>
    /// 返点外控详情参数
    /// </summary>
    public class AccountRebateParameters : BaseQueryParameters
    {
        /// <summary>
        /// 品牌ID，以逗号分隔
        /// </summary>
        public string BrandIds { get; set; }
        /// <summary>
        /// 账户ID，以逗号分隔
        /// </summary>
        public string AccountIds { get; set; }
        /// <summary>
        /// 次级投流ID（可以为空）
        /// </summary>
        public long? SecondFlowId { get; set; }
        /// <summary>
        /// Filters for an exact decimal match when it has a value.
        /// </summary>
        public decimal? Percent { get; set; }
    }

    /// <summary>
    /// 返点外控统计参数
    /// </summary>
    public class AccountRebateSummaryParameters : DateRangeParameters
    {
    }

    /// <summary>
    /// 账户变更记录参数
    /// </summary>
    public class AccountHistoryParameters : DateRangeParameters
    {
        /// <summary>
        /// Filters to one account when greater than 0; the inherited date range is applied to
        /// AddTime.
        /// </summary>
        public long AccountId { get; set; }
    }
}
