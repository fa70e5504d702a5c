/*
 * Settable IAuthorizeData implementation for building authorization data in code instead of
 * attributes.
 */
using Microsoft.AspNetCore.Authorization;

namespace JalreZa.WasmClient.Security.Authorization;

public class AuthorizeData : IAuthorizeData
{
    public string? Policy { get; set; }
    public string? Roles { get; set; }
    public string? AuthenticationSchemes { get; set; }
}
