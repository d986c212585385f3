/*
 * Base class for API controllers that require authentication; it wraps every response in a
 * ResultModel inside 200 OK and exposes the current JWT user and the remote IP.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using OA.WebApi.Models;
using OA.WebApi.Models.ResultModels;
using OA.WebApi.ViewModles;

namespace OA.WebApi.Helper
{
    /// <summary>
    /// 控制器基类：统一返回格式、当前用户和IP
    /// </summary>
    [ApiController]
    [Authorize]
    public class TxController : ControllerBase
    {
        /// <summary>
        /// 当前登录用户（来自JWT）
        /// </summary>
        protected JwtTokenModel JwtTokenModel => JwtTokenHelper.FromClaims(User);

        /// <summary>
        /// 请求IP
        /// </summary>
        protected string Ip => HttpContext?.Connection.RemoteIpAddress?.ToString() ?? "";

        /// <summary>
        /// Failure is reported only through Success; the HTTP status stays 200.
        /// </summary>
        protected IActionResult Result(bool success, string message = "")
        {
            return Ok(new ResultModel { Success = success, Message = message });
        }

        /// <summary>
        /// A string argument binds here rather than to the object overload, so Result("text") is a
        /// failure message, not data.
        /// </summary>
        protected IActionResult Result(string message)
        {
            return Result(false, message);
        }

        protected IActionResult Result(object data, string message = "")
        {
            // Success follows the data, so null data reads as a failure.
            return Ok(new ResultModel { Success = data != null, Message = message, Data = data });
        }

        protected IActionResult ResultList<TItem>(IEnumerable<TItem> list, PaginationBase pagination = null)
        {
            // ToList runs a deferred query before serialization; a null list still gives Success
            // true with null Data.
            return Ok(new ResultModel { Success = true, Data = list?.ToList(), Pagination = pagination });
        }
    }
}
