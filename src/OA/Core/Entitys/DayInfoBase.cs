/*
 * Shared base for the daily report rows: each subclass adds the IDs of its level, such as plan,
 * unit or keyword, to these date, account and delivery columns.
 */
using System;
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys
{
    /// <summary>
    /// 日报表行：日期、账户与投放数据（各日报表共用）
    /// </summary>
    public abstract class DayInfoBase : EntityBase
    {
        [PrimaryKey, Identity]
        public long Id { get; set; }
        [AntTableColumn(Title = "日期")]
        public DateTime Date { get; set; }
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        [AntTableColumn(Title = "展现")]
        public int Impression { get; set; }
        [AntTableColumn(Title = "点击")]
        public int Click { get; set; }
        [AntTableColumn(Title = "消费")]
        public decimal Cost { get; set; }
    }
}
