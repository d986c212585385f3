/*
 * Maps customer-service inquiries with time, dimension, media source and brand. AddTime implements
 * ICountSource, and BrandName is stored beside BrandId, so brand reports need no brand lookup.
 */
using System;
using LinqToDB.Mapping;
using OA.WebApi.Helper;

namespace OA.Core.Entitys.SummaryData
{
    /// <summary>
    /// 客服咨询（品牌、维度、媒体）
    /// </summary>
    public class KfBrandNexInfo : EntityBase, ICountSource
    {
        [PrimaryKey, Identity]
        [AntTableColumn(Title = "ID")]
        public long Id { get; set; }
        [AntTableColumn(Title = "咨询时间")]
        public DateTime AddTime { get; set; }
        [AntTableColumn(Title = "维度")]
        public string NexName { get; set; }
        [AntTableColumn(Title = "媒体来源")]
        public string MediaName { get; set; }
        [AntTableColumn(Title = "品牌ID")]
        public long BrandId { get; set; }
        [AntTableColumn(Title = "品牌名称")]
        public string BrandName { get; set; }
    }
}
