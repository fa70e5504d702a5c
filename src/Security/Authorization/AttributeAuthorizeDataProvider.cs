/*
 * Supplies authorization data for a route from the attributes on its page type, through the shared
 * per-type cache.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace JalreZa.WasmClient.Security.Authorization;

public class AttributeAuthorizeDataProvider : IAuthorizeDataProvider
{
    public IAuthorizeData[] GetAuthorizeData(RouteData routeData)
    {
        return AttributeAuthorizeDataCache.GetAuthorizeDataForType(routeData.PageType);
    }
}
