/*
 * Maps chat sessions and implements ICountSource, so code written against that interface can read
 * AddTime, as it can for clue rows.
 */
using System;
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.OOKFTalkInfo
{
    /// <summary>
    /// 会话
    /// </summary>
    public class EasyliaoTalkListInfo : EntityBase, ICountSource
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "会话ID")]
        public long TalkId { get; set; }
        [AntTableColumn(Title = "会话时间")]
        public DateTime AddTime { get; set; }
    }
}
