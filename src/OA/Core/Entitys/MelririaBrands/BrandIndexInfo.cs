/*
 * Maps the brand index table: each row pairs a database-generated BrandId with its display name.
 */
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.MelririaBrands
{
    /// <summary>
    /// 品牌索引
    /// </summary>
    public class BrandIndexInfo : EntityBase
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "品牌ID")]
        public long BrandId { get; set; }
        [AntTableColumn(Title = "品牌名称")]
        public string BrandName { get; set; }
    }
}
