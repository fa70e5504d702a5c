/*
 * Registers the permission-based authorization services as scoped: an attribute-based authorize
 * data provider, PermissionHandler, the name-to-policy provider and the caller's IPolicyService.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace JalreZa.WasmClient.Security.Authorization;

public static class ServiceCollectionExtensions
{
    public static void AddAvalancheAuthorization<TPolicyService>(this IServiceCollection serviceCollection)
        where TPolicyService : class, IPolicyService
    {
        // The public overload fixes the data provider to AttributeAuthorizeDataProvider, while the
        // private overload accepts any factory.
        AddAvalancheAuthorization<TPolicyService>(serviceCollection, sp => new AttributeAuthorizeDataProvider());
    }

    private static void AddAvalancheAuthorization<TPolicyService>(
        this IServiceCollection serviceCollection,
        Func<IServiceProvider, IAuthorizeDataProvider> implementationFactory)
        where TPolicyService : class, IPolicyService
    {
        serviceCollection.AddScoped(implementationFactory);
        serviceCollection.AddScoped<IAuthorizationHandler, PermissionHandler>();
        // Single-service resolution uses the last registration, so this provider takes precedence
        // over earlier IAuthorizationPolicyProvider registrations.
        serviceCollection.AddScoped<IAuthorizationPolicyProvider, AuthorizationPolicyProvider>();
        serviceCollection.AddScoped<IPolicyService, TPolicyService>();
    }
}
