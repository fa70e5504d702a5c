/*
 * Declares a lookup of the IAuthorizeData entries that apply to a given route.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace JalreZa.WasmClient.Security.Authorization;

public interface IAuthorizeDataProvider
{
    IAuthorizeData[] GetAuthorizeData(RouteData routeData);
}
