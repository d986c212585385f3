/*
 * Maps the SEM account, keyword, plan and unit tables. A unit names its plan by PlanId and a plan
 * names its account by AccountId, giving an account, plan and unit chain.
 */
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.MelririaSEM
{
    /// <summary>
    /// 推广账户
    /// </summary>
    public class AccountInfo : EntityBase
    {
        /// <summary>
        /// All four keys are long identity columns, matching the long IDs used by the daily report
        /// rows.
        /// </summary>
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        [AntTableColumn(Title = "账户名")]
        public string AccountName { get; set; }
        /// <summary>
        /// 媒体
        /// </summary>
        [AntTableColumn(Title = "媒体")]
        public int AccountType { get; set; }
        /// <summary>
        /// 1 已开通API
        /// </summary>
        [AntTableColumn(Title = "API状态")]
        public int ApiStart { get; set; }
    }

    /// <summary>
    /// 关键词
    /// </summary>
    public class KeywordInfo : EntityBase
    {
        /// <summary>
        /// KeywordInfo carries no plan or unit ID, so a keyword row alone does not say where the
        /// keyword is used.
        /// </summary>
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "关键词ID")]
        public long KeywordId { get; set; }
        [AntTableColumn(Title = "关键词")]
        public string Keyword { get; set; }
    }

    /// <summary>
    /// 推广计划
    /// </summary>
    public class PlanInfo : EntityBase
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "计划ID")]
        public long PlanId { get; set; }
        /// <summary>
        /// AccountId holds the AccountInfo key of the account this plan belongs to.
        /// </summary>
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        [AntTableColumn(Title = "计划名称")]
        public string PlanName { get; set; }
    }

    /// <summary>
    /// 推广单元
    /// </summary>
    public class UnitInfo : EntityBase
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "单元ID")]
        public long UnitId { get; set; }
        [AntTableColumn(Title = "计划ID")]
        public long PlanId { get; set; }
        [AntTableColumn(Title = "单元名称")]
        public string UnitName { get; set; }
    }
}
