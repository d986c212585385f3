/*
 * Maps clue statuses as a tree: ParentId holds another row's StatusId, and keys are generated by
 * the database.
 */
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.TXCall
{
    /// <summary>
    /// 线索状态
    /// </summary>
    public class ClueStatusInfo : EntityBase
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "状态ID")]
        public long StatusId { get; set; }
        [AntTableColumn(Title = "上级ID")]
        public long ParentId { get; set; }
        [AntTableColumn(Title = "状态名称")]
        public string StatusName { get; set; }
    }
}
