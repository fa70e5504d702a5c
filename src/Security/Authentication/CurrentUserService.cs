/*
 * Holds the signed-in principal and raises CurrentUserChanged on every assignment, even when the
 * same value is assigned again. It starts with, and SetUnauthenticated resets to, one shared
 * principal.
 */
using System.Security.Claims;

namespace JalreZa.WasmClient.Security.Authentication;

public class CurrentUserService
{
    public class CurrentUserChangedEventArgs : EventArgs
    {
        public ClaimsPrincipal NewUser { get; set; }
    }

    private ClaimsPrincipal _currentUser;
    /// <summary>
    /// An identity built without an authentication type reports IsAuthenticated as false.
    /// </summary>
    private static readonly ClaimsPrincipal Unauthenticated = new(new ClaimsIdentity());

    public event EventHandler<CurrentUserChangedEventArgs> CurrentUserChanged;

    public CurrentUserService()
    {
        CurrentUser = Unauthenticated;
    }
    public ClaimsPrincipal CurrentUser
    {
        get => _currentUser;
        set
        {
            _currentUser = value;
            CurrentUserChanged?.Invoke(this, new CurrentUserChangedEventArgs { NewUser = value });
        }
    }

    public void SetUnauthenticated() => CurrentUser = Unauthenticated;
}
