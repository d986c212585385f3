/*
 * An attribute for versioned routes. On its own it is the route api/{version}/[controller]. When
 * MVC applies it as an action convention, each selector that still holds that template is
 * rewritten to /api/{version}/[controller]/{name}. The name is actionName, or the action's own
 * name when actionName is null.
 */
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;

namespace OA.WebApi.Helper
{
    /// <summary>
    /// 版本路由：控制器上为 api/v1/[controller]，方法上为 /api/v1/[controller]/{名称}，无名称时取方法名
    /// </summary>
    public class TxRouteAttribute : RouteAttribute, IActionModelConvention
    {
        private readonly ApiVersion version;
        private readonly string actionName;

        public TxRouteAttribute(ApiVersion version, string actionName = null) : base("api/" + version + "/[controller]")
        {
            this.version = version;
            this.actionName = actionName;
        }

        public void Apply(ActionModel action)
        {
            foreach (var selector in action.Selectors.Where(s => s.AttributeRouteModel?.Template == Template))
            {
                // The leading slash makes the template absolute, so no controller route is put in
                // front of it.
                selector.AttributeRouteModel.Template = "/api/" + version + "/[controller]/" + (actionName ?? action.ActionName);
            }
        }
    }
}
