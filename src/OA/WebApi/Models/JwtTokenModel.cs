/*
 * The shapes the API passes in and out: the user carried inside a token, the login form, and the
 * common result envelope. The envelope holds a success flag, a message, the data and an optional
 * page position.
 */
namespace OA.WebApi.Models
{
    /// <summary>
    /// 令牌中的用户
    /// </summary>
    public class JwtTokenModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 用户信息JSON
        /// </summary>
        public string Role { get; set; }
    }

    public class LoginViewModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}

namespace OA.WebApi.Models.ResultModels
{
    /// <summary>
    /// 统一返回格式
    /// </summary>
    public class ResultModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
        public ViewModles.PaginationBase Pagination { get; set; }
    }
}

namespace OA.WebApi.Filter.HttpResultFilter
{
}

namespace OA.WebApi.ControllersWork.v1
{
}
