/*
 * Grants a policy only when ToolSupport reports both tool permission and stock permission for that
 * name. The stock check runs only after the tool check passes.
 */
using JalreZa.Components;

namespace JalreZa.WasmClient.Security.Authorization;

public class ToolPolicyService : IPolicyService
{
    public virtual async Task<bool> HasPolicyAsync(string policyName)
    {
        var hasToolPermission = await ToolSupport.HasToolPermissionAsync(policyName);
        if (hasToolPermission)
        {
            hasToolPermission = await ToolSupport.HasToolPermissionOnStockAsync(policyName);
        }
        return hasToolPermission;
    }
}
