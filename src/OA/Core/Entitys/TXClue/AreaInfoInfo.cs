/*
 * Maps areas as a tree of up to three levels, with each row pointing through ParentId at its
 * parent's AreaId.
 */
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.TXClue
{
    /// <summary>
    /// 三级地区
    /// </summary>
    public class AreaInfoInfo : EntityBase
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "地区ID")]
        public long AreaId { get; set; }
        [AntTableColumn(Title = "上级地区ID")]
        public long ParentId { get; set; }
        [AntTableColumn(Title = "地区名称")]
        public string AreaName { get; set; }
    }
}
