/*
 * Exercises authorization in the example app. It covers policy-guarded pages, signing in and out,
 * the principal available to components, the two sources of authorize data, and the checks made by
 * PermissionHandler. ExampleContext records each permissions file fetched in Server.Requests, and
 * the last test uses that list to see how far the handler went before deciding.
 */
using System.Security.Claims;
using Bunit;
using JalreZa.WasmClient.Example;
using JalreZa.WasmClient.Example.Pages;
using JalreZa.WasmClient.Security.Authorization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging.Abstractions;

namespace JalreZa.WasmClient.Tests;

public class SecurityTests
{
    [Fact]
    public void A_page_renders_only_for_a_user_who_holds_its_policy()
    {
        using var context = new ExampleContext();
        var app = context.RenderApp();
        var navigation = context.Get<NavigationManager>();

        app.InvokeAsync(() => navigation.NavigateTo("secret"));
        // Authorization completes asynchronously, so WaitForAssertion retries until the refusal
        // text appears.
        app.WaitForAssertion(() => Assert.Contains("Not authorized", app.Markup));

        // Going home first puts the sign-in button on the page.
        app.InvokeAsync(() => navigation.NavigateTo("/"));
        app.Find("#sign-in").Click();
        app.InvokeAsync(() => navigation.NavigateTo("secret"));
        app.WaitForAssertion(() => Assert.Equal("The protected page", app.Find("h1").TextContent));
    }

    [Fact]
    public void Signing_in_and_out_reaches_the_authorized_content()
    {
        using var context = new ExampleContext();
        var app = context.RenderApp();

        app.Find("#sign-in").Click();
        app.WaitForAssertion(() => Assert.Equal("shown", app.Find("#authorized").TextContent));
        Assert.Equal("alice", app.Find("#user").TextContent);

        app.Find("#sign-out").Click();
        app.WaitForAssertion(() => Assert.Equal("hidden", app.Find("#authorized").TextContent));
    }

    [Fact]
    public void The_context_holds_the_signed_in_principal()
    {
        using var context = new ExampleContext();
        var app = context.RenderApp();

        app.Find("#sign-in").Click();
        Assert.Equal("alice", app.Find("#context-user").TextContent);
        app.Find("#sign-out").Click();
        Assert.Equal("nobody", app.Find("#context-user").TextContent);
    }

    /// <summary>
    /// AllowAnonymous takes precedence over this Authorize attribute, so the attribute provider
    /// returns null for the page.
    /// </summary>
    [AllowAnonymous]
    [Authorize(Policy = "Ignored")]
    private class AnonymousPage : ComponentBase
    {
    }

    [Fact]
    public void Authorize_data_comes_from_attributes_or_from_the_page_name()
    {
        RouteData Route(Type page) => new(page, new Dictionary<string, object?>());
        var attributes = new AttributeAuthorizeDataProvider();
        // Pages listed in AnonymousAccessAllowedPages get no authorize data, and every other page
        // gets a policy named after its type.
        var routes = new RouteAuthorizeDataProvider { AnonymousAccessAllowedPages = new[] { typeof(Home) } };

        Assert.Null(attributes.GetAuthorizeData(Route(typeof(Home))));
        Assert.Null(attributes.GetAuthorizeData(Route(typeof(AnonymousPage))));
        Assert.Equal("SecretPage", Assert.Single(attributes.GetAuthorizeData(Route(typeof(SecretPage)))).Policy);
        Assert.Null(routes.GetAuthorizeData(Route(typeof(Home))));
        // The route provider arrives at the same SecretPage policy from the page name alone, with
        // no attribute read.
        Assert.Equal("SecretPage", Assert.Single(routes.GetAuthorizeData(Route(typeof(SecretPage)))).Policy);
    }

    [Fact]
    public async Task A_permission_needs_a_signed_in_user_then_the_tool_and_then_the_stock_permission()
    {
        using var context = new ExampleContext();
        var policies = new ToolPolicyService();
        var handler = new PermissionHandler(NullLogger<PermissionHandler>.Instance, policies);
        async Task<AuthorizationHandlerContext> Handle(string policy, ClaimsPrincipal user)
        {
            var requirement = new PermissionRequirement(policy);
            // The resource is null, so the requirement is judged against the user alone.
            var handlerContext = new AuthorizationHandlerContext(new[] { requirement }, user, null);
            await handler.HandleAsync(handlerContext);
            return handlerContext;
        }

        var anonymous = await Handle("SecretPage", new ClaimsPrincipal(new ClaimsIdentity()));
        // For an anonymous user the handler neither succeeds nor fails and fetches nothing.
        Assert.False(anonymous.HasSucceeded || anonymous.HasFailed);
        Assert.Empty(context.Server.Requests);

        Assert.True((await Handle("SecretPage", new ExampleUser("alice"))).HasSucceeded);
        // A known policy loads the tool permissions first and then the stock permissions.
        Assert.Equal(new[] { "/server/tool-permissions.json", "/server/stock-permissions.json" }, context.Server.Requests);

        // Cleared so that the next assertion sees only the requests of the next call.
        context.Server.Requests.Clear();
        // An unknown policy fails after the tool permissions alone, and the stock file is not
        // fetched.
        Assert.True((await Handle("Other", new ExampleUser("alice"))).HasFailed);
        Assert.Equal(new[] { "/server/tool-permissions.json" }, context.Server.Requests);
    }
}
