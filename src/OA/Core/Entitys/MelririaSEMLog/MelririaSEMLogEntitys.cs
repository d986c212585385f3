/*
 * Maps the account and plan operation logs. Both have the same shape, and OperationId holds an
 * account ID or a plan ID depending on the class.
 */
using LinqToDB.Mapping;

namespace OA.Core.Entitys.MelririaSEMLog
{
    /// <summary>
    /// 账户操作日志
    /// </summary>
    public class AccountLogInfo : EntityBase
    {
        /// <summary>
        /// No property here has a column title, and neither log row has a time column.
        /// </summary>
        [PrimaryKey, Identity]
        public long Id { get; set; }
        /// <summary>
        /// 账户ID
        /// </summary>
        public long OperationId { get; set; }
        public string OperationMsg { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string OperationIp { get; set; }
    }

    /// <summary>
    /// 计划操作日志
    /// </summary>
    public class PlanLogInfo : EntityBase
    {
        [PrimaryKey, Identity]
        public long Id { get; set; }
        /// <summary>
        /// 计划ID
        /// </summary>
        public long OperationId { get; set; }
        public string OperationMsg { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string OperationIp { get; set; }
    }
}
