using System.Collections.Concurrent;
using Microsoft.AspNetCore.Authorization;

namespace JalreZa.WasmClient.Security.Authorization;

/// <summary>
/// Caches authorization attributes per page type, so reflection runs once per type.
/// </summary>
internal static class AttributeAuthorizeDataCache
{
    private static ConcurrentDictionary<Type, IAuthorizeData[]> _cache = new();

    public static IAuthorizeData[] GetAuthorizeDataForType(Type type)
    {
        // Two threads may both compute the same entry; the result is identical, so the last write
        // wins harmlessly.
        if (!_cache.TryGetValue(type, out var result))
        {
            result = ComputeAuthorizeDataForType(type);

            _cache[type] = result;
        }

        return result;
    }

    private static IAuthorizeData[] ComputeAuthorizeDataForType(Type type)
    {
        var attributes = type.GetCustomAttributes(inherit: true);

        // A type marked as allowing anonymous access anywhere in its inheritance hierarchy
        // is treated as having no authorization data, even if it also carries [Authorize].
        if (attributes.OfType<IAllowAnonymous>().Any())
        {
            // Null means no authorization is required, and it is cached like any other result.
            return null;
        }

        var authorizeDatas = attributes.OfType<IAuthorizeData>().ToArray();

        return authorizeDatas.Length != 0 ? authorizeDatas : null;
    }
}
