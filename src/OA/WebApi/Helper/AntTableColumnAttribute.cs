/*
 * Declares table columns as a property attribute and reads them off an object's properties in
 * declaration order, filling in DataIndex from the camelCase property name when it is unset and
 * optionally keeping only requested columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace OA.WebApi.Helper
{
    /// <summary>
    /// Ant表格列
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AntTableColumnAttribute : Attribute
    {
        public string Title { get; set; }
        public string DataIndex { get; set; }
        public int TreeLevel { get; set; } = 1;
        /// <summary>
        /// Starts as an empty list so callers and the serializer see an empty array rather than
        /// null.
        /// </summary>
        public List<AntTableColumnAttribute> Children { get; set; } = new List<AntTableColumnAttribute>();

        /// <summary>
        /// Hidden from JSON because these attribute objects are serialized as column definitions
        /// and TypeId would otherwise appear as an extra property.
        /// </summary>
        [JsonIgnore]
        public override object TypeId => base.TypeId;
    }

    public static class AntTableColumnExtensions
    {
        /// <summary>
        /// 读取类型上带 AntTableColumn 的属性列；fields 为逗号分隔的 DataIndex，空则全部
        /// </summary>
        public static List<AntTableColumnAttribute> GetColumns(this object entity, string fields = null)
        {
            var columns = new List<AntTableColumnAttribute>();
            // GetProperties alone does not promise declaration order; sorting by MetadataToken
            // keeps columns in the order they are declared.
            foreach (var property in entity.GetType().GetProperties().OrderBy(p => p.MetadataToken))
            {
                var column = property.GetCustomAttribute<AntTableColumnAttribute>();
                if (column == null)
                {
                    continue;
                }
                // Property TotalCost becomes totalCost. The split is exact: fields "cost,click"
                // keeps both columns, but "cost, click" keeps only cost, because " click" keeps
                // its space.
                column.DataIndex ??= JsonNamingPolicy.CamelCase.ConvertName(property.Name);
                if (string.IsNullOrEmpty(fields) || fields.Split(',').Contains(column.DataIndex))
                {
                    columns.Add(column);
                }
            }
            return columns;
        }
    }
}
