/*
 * Lets code read AddTime from any implementing row type.
 */
using System;

namespace OA.Core.Entitys
{
    /// <summary>
    /// 按日期范围统计的表：记录时间
    /// </summary>
    public interface ICountSource
    {
        DateTime AddTime { get; }
    }
}
