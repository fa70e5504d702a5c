/*
 * Requires a policy named after the page type's simple name for every page not listed in
 * AnonymousAccessAllowedPages. For example, page type OrderList requires the policy "OrderList".
 * Listed pages get null, which means no check is made.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace JalreZa.WasmClient.Security.Authorization;

public class RouteAuthorizeDataProvider : IAuthorizeDataProvider
{
    public IEnumerable<Type> AnonymousAccessAllowedPages = new List<Type>();

    public virtual IAuthorizeData[] GetAuthorizeData(RouteData routeData)
    {
        if (AllowsAnonymousAccess(routeData))
            return default;
        else
            return new[] { new AuthorizeData() { Policy = routeData.PageType.Name } };
    }

    private bool AllowsAnonymousAccess(RouteData routeData) => AnonymousAccessAllowedPages.Contains(routeData.PageType);
}
