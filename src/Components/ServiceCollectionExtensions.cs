/*
 * Registers the Blazored local storage services that LocalStorageDialCache needs and makes it the
 * scoped ISolidDialCache.
 */
using JalreZa.Caching;
using Blazored.LocalStorage;
using Microsoft.Extensions.DependencyInjection;

namespace JalreZa.WasmClient.Components
{
    public static class ServiceCollectionExtensions
    {
        public static void AddLocalStorageDialCache(this IServiceCollection serviceCollection)
        {
            serviceCollection.AddBlazoredLocalStorage();
            serviceCollection.AddScoped<ISolidDialCache, LocalStorageDialCache>();
        }
    }
}
