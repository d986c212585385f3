/*
 * Maps two views of clue feedback, one with dimension, media and brand and one with a tracking ID.
 * Both implement ICountSource through AddTime.
 */
using System;
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.TXClue
{
    /// <summary>
    /// 线索反馈（品牌、维度、媒体）
    /// </summary>
    public class ViewV6OA5MFCClueOutInfo : EntityBase, ICountSource
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "ID")]
        public long Id { get; set; }
        [AntTableColumn(Title = "反馈时间")]
        public DateTime AddTime { get; set; }
        [AntTableColumn(Title = "维度")]
        public string NexName { get; set; }
        [AntTableColumn(Title = "媒体来源")]
        public string MediaName { get; set; }
        /// <summary>
        /// BrandId and BrandName repeat the inquiry row's fields with the same types.
        /// </summary>
        [AntTableColumn(Title = "品牌ID")]
        public long BrandId { get; set; }
        [AntTableColumn(Title = "品牌名称")]
        public string BrandName { get; set; }
    }

    /// <summary>
    /// 线索反馈（跟踪ID）
    /// </summary>
    public class ViewV6OA5MFCClueOutTxIDInfo : EntityBase, ICountSource
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "ID")]
        public long Id { get; set; }
        /// <summary>
        /// TxID is text, and ClueOutTxIDDayInfo reports it as that same string for each day.
        /// </summary>
        [AntTableColumn(Title = "跟踪ID")]
        public string TxID { get; set; }
        [AntTableColumn(Title = "反馈时间")]
        public DateTime AddTime { get; set; }
    }
}
