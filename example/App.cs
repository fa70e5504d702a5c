using JalreZa.WasmClient.Components;
using JalreZa.WasmClient.Security.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace JalreZa.WasmClient.Example;

/// <summary>
/// Routes every page through the library's authorizing route view. The main toolbar stands before
/// the router, so that it empties on navigation before the next page puts its items in; the router
/// is rendered once the toolbar exists, so that the toolbar items of a page find it.
/// </summary>
public class App : ComponentBase
{
    private MainToolbar _mainToolbar;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MainToolbar>(0);
        builder.AddAttribute(1, nameof(MainToolbar.CssClass), "main-toolbar");
        builder.AddComponentReferenceCapture(2, value => _mainToolbar = (MainToolbar)value);
        builder.CloseComponent();
        if (_mainToolbar == null)
            return;

        builder.OpenComponent<CascadingValue<MainToolbar>>(3);
        builder.AddAttribute(4, "Value", _mainToolbar);
        builder.AddAttribute(5, "IsFixed", true);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(builder2 =>
        {
            builder2.OpenComponent<Router>(7);
            builder2.AddAttribute(8, nameof(Router.AppAssembly), typeof(App).Assembly);
            builder2.AddAttribute(9, nameof(Router.Found), (RenderFragment<RouteData>)(routeData => builder3 =>
            {
                builder3.OpenComponent<CustomAuthorizeRouteView>(10);
                builder3.AddAttribute(11, nameof(CustomAuthorizeRouteView.RouteData), routeData);
                builder3.AddAttribute(12, nameof(CustomAuthorizeRouteView.DefaultLayout), typeof(MainLayout));
                builder3.CloseComponent();
            }));
            builder2.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
            StateHasChanged();
    }
}
