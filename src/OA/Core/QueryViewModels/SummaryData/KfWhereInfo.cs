namespace OA.Core.QueryViewModels.SummaryData
{
    /// <summary>
    /// 客服统计查询参数
    /// </summary>
    public class KfWhereInfo : DateRangeParameters
    {
    }
}
