/*
 * Turns any policy name into a policy whose single requirement is a PermissionRequirement for that
 * name. The policy is built on first request and then cached for this provider instance.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Options;

namespace JalreZa.WasmClient.Security.Authorization;

public class AuthorizationPolicyProvider : DefaultAuthorizationPolicyProvider
{
    private readonly Dictionary<string, AuthorizationPolicy> _authorizationPoliciesCache
        = new Dictionary<string, AuthorizationPolicy>();

    public AuthorizationPolicyProvider(IOptions<AuthorizationOptions> options)
        : base(options)
    {
    }

    public override Task<AuthorizationPolicy> GetPolicyAsync(string policyName)
    {
        if (!_authorizationPoliciesCache.TryGetValue(policyName, out var result))
        {
            return Task.FromResult(CreatePolicy(policyName));
        }
        return Task.FromResult(result);
    }

    private AuthorizationPolicy CreatePolicy(string policyName)
    {
        // Example: the name "Orders" yields a policy whose only requirement is
        // PermissionRequirement("Orders"), which PermissionHandler then evaluates.
        var result = new AuthorizationPolicyBuilder().AddRequirements(new PermissionRequirement(policyName)).Build();
        _authorizationPoliciesCache[policyName] = result;

        return result;
    }
}
