/*
 * Maps brand names and class tags; tags form a tree through FatherTagId, which holds the parent's
 * TagId.
 */
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.MelririaNEx
{
    /// <summary>
    /// 品牌
    /// </summary>
    public class BrandInfo : EntityBase
    {
        /// <summary>
        /// Both keys are identity columns, so inserts leave BrandId and TagId to the database.
        /// </summary>
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "品牌ID")]
        public long BrandId { get; set; }
        [AntTableColumn(Title = "品牌名称")]
        public string Name { get; set; }
    }

    /// <summary>
    /// 分类标签
    /// </summary>
    public class ClassTagInfo : EntityBase
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "标签ID")]
        public long TagId { get; set; }
        [AntTableColumn(Title = "上级标签ID")]
        public long FatherTagId { get; set; }
        [AntTableColumn(Title = "标签名称")]
        public string TagName { get; set; }
    }
}
