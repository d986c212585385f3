/*
 * Maps clues by ID with their add time; implementing ICountSource lets that time be read through
 * the interface.
 */
using System;
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.TXCall
{
    /// <summary>
    /// 线索
    /// </summary>
    public class ClueInfoInfo : EntityBase, ICountSource
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "线索ID")]
        public long ClueId { get; set; }
        [AntTableColumn(Title = "添加时间")]
        public DateTime AddTime { get; set; }
    }
}
