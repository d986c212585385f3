namespace OA.Core.QueryViewModels.MelririaOffice
{
    /// <summary>
    /// 员工查询参数
    /// </summary>
    public class EmployeeParameters : BaseQueryParameters
    {
        /// <summary>
        /// 部门ID，以 | 分隔
        /// </summary>
        public string DepartMent { get; set; }
        /// <summary>
        /// 员工ID，以 | 分隔
        /// </summary>
        public string EIds { get; set; }
        public string Name { get; set; }
    }
}
