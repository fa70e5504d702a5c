/*
 * Renders a routed page only after authorization, taking the page's authorization data from an
 * injected IAuthorizeDataProvider. Render wraps the check in a CascadingAuthenticationState when
 * no authentication state task is already cascaded. It then passes the route data and three
 * fragments to a nested AuthorizeViewCore subclass. That inner component asks the provider for the
 * page's data and picks a fragment: the base RouteView output when authorized, or the
 * NotAuthorized or Authorizing content inside the default layout.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Threading.Tasks;

namespace JalreZa.WasmClient.Security.Authorization;

public class CustomAuthorizeRouteView : RouteView
{
    /// <summary>
    /// These are fallbacks used when the NotAuthorized or Authorizing parameters are not supplied.
    /// Both render plain text.
    /// </summary>
    private static readonly RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState> _defaultNotAuthorizedContent
        = state => builder => builder.AddContent(0, "Not authorized");

    private static readonly RenderFragment _defaultAuthorizingContent
        = builder => builder.AddContent(0, "Authorizing...");

    /// <summary>
    /// The delegates are built once in the constructor, so the same instances are passed on each
    /// render instead of new lambdas each time.
    /// </summary>
    private readonly RenderFragment _renderAuthorizeRouteViewCoreDelegate;
    private readonly RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState> _renderAuthorizedDelegate;
    private readonly RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState> _renderNotAuthorizedDelegate;
    private readonly RenderFragment _renderAuthorizingDelegate;

    public CustomAuthorizeRouteView()
    {
        // Captures base.Render so the authorized branch renders the page through RouteView's own
        // logic. Calling this override instead would re-enter the authorization wrapper and
        // recurse.
        RenderFragment renderBaseRouteViewDelegate = (builder) => base.Render(builder);
        // The authentication state is ignored here because the authorized output is just the page.
        _renderAuthorizedDelegate = authenticateState => renderBaseRouteViewDelegate;
        _renderNotAuthorizedDelegate = authenticationState => builder => RenderNotAuthorizedInDefaultLayout(builder, authenticationState);
        _renderAuthorizingDelegate = RenderAuthorizingInDefaultLayout;
        _renderAuthorizeRouteViewCoreDelegate = RenderAuthorizeRouteViewCore;
    }

    /// <summary>
    /// Gets or sets the content to show when the user is not authorized.
    /// </summary>
    [Parameter]
    public RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState> NotAuthorized { get; set; }

    /// <summary>
    /// Gets or sets the content to show while asynchronous authorization is in progress.
    /// </summary>
    [Parameter]
    public RenderFragment Authorizing { get; set; }

    /// <summary>
    /// Gets or sets a value representing the resource the route data is being evaluated for.
    /// </summary>
    [Parameter]
    public object Resource { get; set; }

    /// <summary>
    /// Set when an ancestor already cascades an authentication state task. When it is null, this
    /// view must supply the cascade itself.
    /// </summary>
    [CascadingParameter]
    private Task<Microsoft.AspNetCore.Components.Authorization.AuthenticationState> ExistingCascadedAuthenticationState { get; set; }

    protected override void Render(RenderTreeBuilder builder)
    {
        if (ExistingCascadedAuthenticationState is not null)
        {
            _renderAuthorizeRouteViewCoreDelegate(builder);
        }
        else
        {
            // NOTE: Blazor expects object sequence
            builder.OpenComponent<Microsoft.AspNetCore.Components.Authorization.CascadingAuthenticationState>(0);
            // The core renderer becomes the cascading component's child content, so
            // AuthorizeRouteViewCore receives the cascaded state.
            builder.AddAttribute(1, "ChildContent", _renderAuthorizeRouteViewCoreDelegate);
            builder.CloseComponent();
        }
    }

    // NOTE: Blazor expects object sequence
    private void RenderAuthorizeRouteViewCore(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthorizeRouteViewCore>(0);
        builder.AddAttribute(1, nameof(AuthorizeRouteViewCore.RouteData), RouteData);
        builder.AddAttribute(2, nameof(AuthorizeRouteViewCore.Authorized), _renderAuthorizedDelegate);
        builder.AddAttribute(3, nameof(AuthorizeRouteViewCore.Authorizing), _renderAuthorizingDelegate);
        builder.AddAttribute(4, nameof(AuthorizeRouteViewCore.NotAuthorized), _renderNotAuthorizedDelegate);
        // Resource is forwarded as the object given to policy evaluation, which PermissionHandler
        // logs as context.Resource.
        builder.AddAttribute(5, nameof(AuthorizeRouteViewCore.Resource), Resource);
        builder.CloseComponent();
    }

    private void RenderContentInDefaultLayout(RenderTreeBuilder builder, RenderFragment content)
    {
        // NOTE: Blazor expects object sequence
        builder.OpenComponent<LayoutView>(0);
        // Uses this route view's DefaultLayout, because the page, and so any layout it declares,
        // is not rendered in these branches.
        builder.AddAttribute(1, nameof(LayoutView.Layout), DefaultLayout);
        builder.AddAttribute(2, nameof(LayoutView.ChildContent), content);
        builder.CloseComponent();
    }

    private void RenderNotAuthorizedInDefaultLayout(RenderTreeBuilder builder, Microsoft.AspNetCore.Components.Authorization.AuthenticationState authenticationState)
    {
        // A caller-supplied NotAuthorized template takes precedence over the default. It is
        // invoked with the authentication state, for example to show the user's name.
        var context = NotAuthorized ?? _defaultNotAuthorizedContent;
        RenderContentInDefaultLayout(builder, context(authenticationState));
    }

    private void RenderAuthorizingInDefaultLayout(RenderTreeBuilder builder)
    {
        var authorizingContent = Authorizing ?? _defaultAuthorizingContent;
        RenderContentInDefaultLayout(builder, authorizingContent);
    }

    /// <summary>
    /// Inherits the whole authorization check from AuthorizeViewCore and overrides only where the
    /// authorize data comes from.
    /// </summary>
    private class AuthorizeRouteViewCore : Microsoft.AspNetCore.Components.Authorization.AuthorizeViewCore
    {
        [Parameter]
        public RouteData RouteData { get; set; }

        [Inject]
        private IAuthorizeDataProvider AuthorizeDataProvider { get; set; }

        /// <summary>
        /// A null result means no authorization applies, so AuthorizeViewCore treats the user as
        /// authorized and renders the Authorized fragment.
        /// </summary>
        protected override IAuthorizeData[] GetAuthorizeData()
            => AuthorizeDataProvider.GetAuthorizeData(RouteData);
    }
}
