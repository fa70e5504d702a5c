/*
 * Requirement that carries the policy name PermissionHandler checks.
 */
using Microsoft.AspNetCore.Authorization;

namespace JalreZa.WasmClient.Security.Authorization;
public record PermissionRequirement(string Policy) : IAuthorizationRequirement
{
}
