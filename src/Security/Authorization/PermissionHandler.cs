/*
 * Decides each PermissionRequirement by asking IPolicyService whether the requirement's policy
 * name is granted. For unauthenticated users it logs a warning and neither succeeds nor fails, so
 * the requirement stays unmet. For authenticated users it either succeeds or explicitly fails.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Logging;

namespace JalreZa.WasmClient.Security.Authorization;
public class PermissionHandler : AuthorizationHandler<PermissionRequirement>
{
    private readonly ILogger<PermissionHandler> _logger;
    private readonly IPolicyService _policyService;

    public PermissionHandler(ILogger<PermissionHandler> logger, IPolicyService policyService)
    {
        _logger = logger;
        _policyService = policyService;
    }

    protected override async Task HandleRequirementAsync(
        AuthorizationHandlerContext context,
        PermissionRequirement requirement)
    {
        // Get the authenticated user.
        if (!(context.User.Identity?.IsAuthenticated ?? false))
        {
            _logger.LogWarning("Not authenticated");
            return;
        }

        var hasPolicy = await _policyService.HasPolicyAsync(requirement.Policy);
        // Template placeholders bind by position, so {0} receives the method name.
        _logger.LogDebug("{0}: res: {Resource}, requirement: {Requirement}, succeeded: {HasPolicy}",
            nameof(HandleRequirementAsync), context.Resource, requirement, hasPolicy);

        if (hasPolicy)
        {
            context.Succeed(requirement);
        }
        else
        {
            // Fail marks the whole authorization as failed, so success reported by other handlers
            // cannot override it.
            context.Fail();
        }
    }
}
