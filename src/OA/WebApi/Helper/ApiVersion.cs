/*
 * Version values used by TxRoute; v2 is implicitly 2.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Routing;

namespace OA.WebApi.Helper
{
    public enum ApiVersion
    {
        v1 = 1,
        v2
    }
}
