/*
 * Exposes CurrentUserService's principal to Blazor authorization. Each state request wraps the
 * current user in an already completed task, and every CurrentUserChanged event is forwarded as an
 * authentication-state change carrying the new user.
 */
using Microsoft.AspNetCore.Components.Authorization;
using System.Security.Claims;

namespace JalreZa.WasmClient.Security.Authentication;

public class CurrentUserAuthenticationStateProvider : AuthenticationStateProvider
{
    private readonly CurrentUserService _currentUserService;

    public CurrentUserAuthenticationStateProvider(CurrentUserService currentUserService)
    {
        _currentUserService = currentUserService;
        _currentUserService.CurrentUserChanged += CurrentUserServiceCurrentUserChanged;
    }

    private void CurrentUserServiceCurrentUserChanged(object? sender, CurrentUserService.CurrentUserChangedEventArgs e)
    {
        // Uses the event's NewUser rather than reading the service again.
        NotifyAuthenticationStateChanged(Task.FromResult(new AuthenticationState(e.NewUser)));
    }

    public override Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        return Task.FromResult(new AuthenticationState(_currentUserService.CurrentUser));
    }
}
