/*
 * PageNo defaults to 1 and PageSize to 20 when not set.
 */
namespace OA.Core.QueryViewModels
{
    /// <summary>
    /// 分页查询参数
    /// </summary>
    public class BaseQueryParameters
    {
        public int PageNo { get; set; } = 1;
        public int PageSize { get; set; } = 20;
    }
}
