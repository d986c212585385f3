/*
 * Maps CRM classes as a tree: ParentId holds another row's ClassId, and ClassId is generated by
 * the database.
 */
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.MelririaCRM2013
{
    /// <summary>
    /// CRM分类
    /// </summary>
    public class CRMClassInfo : EntityBase
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "分类ID")]
        public long ClassId { get; set; }
        [AntTableColumn(Title = "上级ID")]
        public long ParentId { get; set; }
        [AntTableColumn(Title = "分类名称")]
        public string ClassName { get; set; }
    }
}
