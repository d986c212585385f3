/*
 * String helpers for default values and JSON output.
 */
using Newtonsoft.Json;

namespace OA.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// 为空时返回默认值
        /// </summary>
        public static string Empty(this string value, string defaultValue)
        {
            // Only null or "" take the default; "  " is kept as it is.
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public static string ToJson(this object value)
        {
            // A null value returns null, not the text null.
            return value == null ? null : JsonConvert.SerializeObject(value);
        }
    }
}
