/*
 * Issues HMAC-SHA256 signed JWTs carrying a user's Id, Name and Role, reads those claims back into
 * a JwtTokenModel, and uses the Role claim in an action filter that admits a user only when their
 * StruId appears in a comma-wrapped id list. IssueJWT and FromClaims agree on claim names only
 * because both use nameof on the model properties, so renaming a property changes the claim name
 * and tokens issued before the rename no longer read back.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json.Linq;
using OA.WebApi.Models;

namespace OA.WebApi.Helper
{
    /// <summary>
    /// JWT配置（appsettings.json 的 JwtSettings 节）
    /// </summary>
    public class JwtSettings
    {
        public string Issuer { get; set; }
        public string Audience { get; set; }
        public string SecretKey { get; set; }
        public int ExpireMinutes { get; set; }

        /// <summary>
        /// A new key object is built from the UTF-8 bytes of SecretKey on every access.
        /// </summary>
        public SymmetricSecurityKey SigningKey => new SymmetricSecurityKey(Encoding.UTF8.GetBytes(SecretKey));
    }

    public static class JwtTokenHelper
    {
        /// <summary>
        /// 签发令牌，声明中带 Id、Name、Role
        /// </summary>
        public static string IssueJWT(JwtTokenModel model, JwtSettings settings)
        {
            // Null Name or Role become empty strings because a Claim value cannot be null.
            var claims = new[]
            {
                new Claim(nameof(model.Id), model.Id.ToString()),
                new Claim(nameof(model.Name), model.Name ?? ""),
                new Claim(nameof(model.Role), model.Role ?? "")
            };
            // The token is valid from now until now plus ExpireMinutes, both in UTC; ExpireMinutes
            // 0 yields a token that expires as it is issued.
            var token = new JwtSecurityToken(settings.Issuer, settings.Audience, claims, DateTime.UtcNow, DateTime.UtcNow.AddMinutes(settings.ExpireMinutes),
                new SigningCredentials(settings.SigningKey, SecurityAlgorithms.HmacSha256));
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        public static JwtTokenModel FromClaims(ClaimsPrincipal user)
        {
            // A null user or a missing Id claim gives null, which is why callers chain ?. after
            // this call.
            var id = user?.FindFirst(nameof(JwtTokenModel.Id))?.Value;
            if (id == null)
            {
                return null;
            }
            // Convert.ToInt32 throws FormatException if the Id claim is not numeric.
            return new JwtTokenModel { Id = Convert.ToInt32(id), Name = user.FindFirst(nameof(JwtTokenModel.Name))?.Value, Role = user.FindFirst(nameof(JwtTokenModel.Role))?.Value };
        }
    }

    /// <summary>
    /// 部门权限：用户的 StruId 须在 StructIDs（如 ",29,135,"）中
    /// </summary>
    public class RBACAttribute : ActionFilterAttribute
    {
        public string StructIDs { get; set; }

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            var role = JwtTokenHelper.FromClaims(context.HttpContext.User)?.Role;
            // The Role claim must hold a JSON object; StruId is read as text, so a Role of
            // {"StruId":29} gives "29".
            var struId = string.IsNullOrEmpty(role) ? null : JObject.Parse(role)["StruId"]?.ToString();
            // The added commas force a whole-id match: with StructIDs ",29,135," the id "35"
            // searches for ",35," and is refused, while "135" matches. StructIDs therefore needs a
            // leading and a trailing comma.
            if (struId == null || !StructIDs.Contains("," + struId + ",", StringComparison.Ordinal))
            {
                // Setting Result stops the action from running and returns 403.
                context.Result = new StatusCodeResult(StatusCodes.Status403Forbidden);
            }
        }
    }
}
