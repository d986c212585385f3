/*
 * Issues JWT tokens for the version 1 API. Post checks a username and password through
 * UserService.LoginAsync. LoginCookie reads a numeric user ID out of an existing ticket cookie and
 * loads that user. Both build a JwtTokenModel from the user entity and return the result of
 * JwtTokenHelper.IssueJWT with the injected settings, while Logout only answers 200.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using OA.Core.Common;
using OA.Core.Entitys.MelririaOffice;
using OA.Core.Extensions;
using OA.Core.Services;
using OA.Core.Services.IDentity;
using OA.WebApi.Helper;
using OA.WebApi.Models;
using OA.WebApi.Models.ResultModels;

namespace OA.WebApi.Controllers.v1
{
    /// <summary>
    /// 认证获取Token
    /// </summary>
    [TxRoute(ApiVersion.v1)]
    public class AuthController : TxController
    {
        private readonly UserService userService;
        private readonly ILogger<AuthController> logger;
        private readonly JwtSettings jwtSettings;

        public AuthController(UserService userService, ILogger<AuthController> logger, IOptions<JwtSettings> options)
        {
            this.userService = userService;
            this.logger = logger;
            this.jwtSettings = options.Value;
        }

        /// <summary>
        /// 系统登录
        /// </summary>
        [AllowAnonymous]
        [HttpPost("Login")]
        public async Task<IActionResult> Post(LoginViewModel viewModel)
        {
            var _result = await userService.LoginAsync(new ViewLGZSystemUserStructureInfo() { Name = viewModel.Username, Password = viewModel.Password }).ConfigureAwait(false);
            // Every attempt is logged at warning level with the client Ip and user name, whether
            // it succeeds or fails.
            logger.LogWarning("[" + Ip + "]" +viewModel.Username + "，" + _result.msg.Empty("登录成功"));

            // Success is signalled only by an empty message; any text in msg means a rejected
            // login and a bare 401.
            if (_result.msg.Length == 0)
            {
                var user = new JwtTokenModel()
                {
                    Id = _result._entity.EmployeeID,
                    Name = _result._entity.Name,
                    Role = _result._entity.ToJson() ?? ""
                };
                return Ok(JwtTokenHelper.IssueJWT(user, jwtSettings));
            }
            else
            {
                return Unauthorized();
            }
        }

        /// <summary>
        /// 系统登录（Cookie）
        /// </summary>
        [AllowAnonymous]
        [HttpPost("LoginCookie")]
        public async Task<IActionResult> LoginCookie(string cookie = null)
        {
            if (string.IsNullOrWhiteSpace(cookie))
            {
                return Unauthorized();
            }

            var _ticket = new OA4TxUserTicket(cookie);
            // The ticket user name is split on "|" and its second part is parsed as the user ID,
            // so "abc|42" gives 42; without a "|" the fallback "0" is used.
            int _id = Convert.ToInt32(_ticket.Username.Split("|", StringSplitOptions.None).ElementAtOrDefault(1) ?? "0", System.Globalization.CultureInfo.CurrentCulture);
            // The lookup is by ID, while the token Id below is the user's EmployeeID.
            var _user = await userService.GetModelAsync(m => m.ID == _id).ConfigureAwait(false);
            if (_user == null)
            {
                return Unauthorized();
            }

            var user = new JwtTokenModel()
            {
                Id = _user.EmployeeID,
                Name = _user.Name,
                Role = _user.ToJson() ?? ""
            };
            return Ok(JwtTokenHelper.IssueJWT(user, jwtSettings));
        }

        /// <summary>
        /// 系统退出
        /// </summary>
        [HttpPost("Logout")]
        public IActionResult Logout()
        {
            // No server-side state is changed here; the endpoint only returns 200.
            return Ok();
        }
    }


}
