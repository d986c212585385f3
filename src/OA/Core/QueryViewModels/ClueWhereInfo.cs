namespace OA.Core.QueryViewModels
{
    /// <summary>
    /// 线索通用查询参数
    /// </summary>
    public class ClueCurrencyWhereInfo : DateRangeParameters
    {
    }

    /// <summary>
    /// 线索反馈查询参数
    /// </summary>
    public class ClueWhereInfo : DateRangeParameters
    {
    }
}
