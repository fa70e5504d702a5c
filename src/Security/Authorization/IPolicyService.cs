/*
 * Declares an asynchronous check that returns whether a policy of the given name holds.
 */
namespace JalreZa.WasmClient.Security.Authorization;

public interface IPolicyService
{
    Task<bool> HasPolicyAsync(string policyName);
}
