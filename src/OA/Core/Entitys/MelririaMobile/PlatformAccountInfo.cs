/*
 * Maps one brand's account on one platform, linked to the brand by BrandId.
 */
using System;
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.MelririaMobile
{
    /// <summary>
    /// 品牌的平台账户
    /// </summary>
    public class PlatformAccountInfo : EntityBase
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "账户ID")]
        public long AccountId { get; set; }
        [AntTableColumn(Title = "品牌ID")]
        public long BrandId { get; set; }
        [AntTableColumn(Title = "平台")]
        public string Platform { get; set; }
        [AntTableColumn(Title = "账户名")]
        public string AccountName { get; set; }
        /// <summary>
        /// The class does not implement ICountSource, so this timestamp cannot be read through that
        /// interface.
        /// </summary>
        [AntTableColumn(Title = "添加时间")]
        public DateTime Addtime { get; set; }
    }
}
