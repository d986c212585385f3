namespace OA.Core.QueryViewModels.SummaryData
{
    /// <summary>
    /// 关键词汇总查询参数：日期范围与分页
    /// </summary>
    public class KeywordWhereInfo : DateRangeParameters
    {
    }
}
