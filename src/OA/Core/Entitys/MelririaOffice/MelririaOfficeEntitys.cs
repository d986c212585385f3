/*
 * Maps office data: a login view of system users with their department, the menu table with
 * visibility lists and state, and an employee view that can test its own department.
 */
using System.Linq;
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.MelririaOffice
{
    /// <summary>
    /// 系统用户（含部门）
    /// </summary>
    public class ViewLGZSystemUserStructureInfo : EntityBase
    {
        [PrimaryKey, Identity]
        public int ID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// JsonIgnore keeps the stored password out of any Newtonsoft.Json output of this row,
        /// including the ToJson extension.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Password { get; set; }
        public int EmployeeID { get; set; }
        /// <summary>
        /// 部门ID
        /// </summary>
        public int StruId { get; set; }
    }

    /// <summary>
    /// 菜单
    /// </summary>
    public class NewMenusOldInfo : EntityBase
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "ID")]
        public int ID { get; set; }
        [AntTableColumn(Title = "名称")]
        public string Name { get; set; }
        /// <summary>
        /// ParentID holds another menu's ID, which is how menus nest under one another.
        /// </summary>
        [AntTableColumn(Title = "上级ID")]
        public int ParentID { get; set; }
        [AntTableColumn(Title = "排序")]
        public int OrderId { get; set; }
        /// <summary>
        /// 0 停用，1 开发中，2 启用
        /// </summary>
        [AntTableColumn(Title = "状态")]
        public int State { get; set; }
        /// <summary>
        /// 可见员工，如 ,12,34,
        /// </summary>
        public string EmployeeIds { get; set; }
        /// <summary>
        /// 可见部门，如 ,5,6,
        /// </summary>
        public string StructIds { get; set; }
        /// <summary>
        /// oa5 或 oa5-pop
        /// </summary>
        [AntTableColumn(Title = "描述")]
        public string Descripte { get; set; }
        /// <summary>
        /// 前端菜单参数JSON
        /// </summary>
        public string Params { get; set; }
    }

    /// <summary>
    /// 员工
    /// </summary>
    public class ViewV4OAZDLEmployeeInfo : EntityBase
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "员工ID")]
        public int ID { get; set; }
        [AntTableColumn(Title = "姓名")]
        public string Name { get; set; }
        [AntTableColumn(Title = "部门ID")]
        public int DepartmentID { get; set; }

        /// <summary>
        /// Returns true when DepartmentID appears in the given array. An empty array gives false,
        /// and a null array throws ArgumentNullException from Enumerable.Contains.
        /// </summary>
        public bool IsInDepartment(int[] departmentIds)
        {
            return departmentIds.Contains(DepartmentID);
        }
    }
}
