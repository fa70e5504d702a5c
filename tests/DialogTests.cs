/*
 * Tests of the example application's dialogs and of the view service, rendered through
 * ExampleContext.RenderApp and driven by clicks and key presses on the popup markup. Forms open in
 * popups, which can nest, through DialogBoxHandler and hand their result back to the page that
 * opened them. Web addresses go to the NavigationManager instead. The last test checks that
 * FormBaseContainer looks up a form name in the assemblies in the order they are given to
 * AssemblyContainer.
 */
using System.Reflection;
using Bunit;
using JalreZa.Client.Components;
using JalreZa.Client.Interfaces;
using JalreZa.WasmClient.Components;
using JalreZa.WasmClient.Example;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace JalreZa.WasmClient.Tests;

public class DialogTests
{
    [Fact]
    public void A_form_opens_in_a_dialog_and_hands_back_its_result()
    {
        using var context = new ExampleContext();
        var app = context.RenderApp();

        app.Find("#open-form").Click();

        Assert.Equal("Enter a name", app.Find(".dxbl-popup-header").TextContent);
        Assert.Equal(new[] { "Save", "Close" }, app.FindAll(".dxbl-popup-footer button").Select(i => i.TextContent));
        app.Find(".name-input").Input("Bob");
        app.Find(".dxbl-popup-footer .btn-primary").Click();
        // Closing the dialog and handing back the result finish asynchronously.
        app.WaitForAssertion(() =>
        {
            Assert.Equal("Bob", app.Find("#form-result").TextContent);
            Assert.Empty(app.FindAll(".dxbl-popup"));
        }, TimeSpan.FromSeconds(5));

        // The closed dialog's nested box has left the render tree, so only the layout's box hears
        // the handler.
        var showing = (Delegate)typeof(DialogBoxHandler).GetField(nameof(DialogBoxHandler.ShowingDialog), BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(context.Get<DialogBoxHandler>())!;
        // Reading the event's private delegate field gives the list of its current subscribers.
        Assert.Single(showing.GetInvocationList());
    }

    [Fact]
    public void A_refused_accept_keeps_the_dialog_and_other_closings_hand_back_nothing()
    {
        using var context = new ExampleContext();
        var app = context.RenderApp();
        app.Find("#open-form").Click();

        // Save with no name entered is refused, so the popup stays open.
        app.Find(".dxbl-popup-footer .btn-primary").Click();
        Assert.Single(app.FindAll(".dxbl-popup"));

        // Escape closes the popup and hands back no result.
        app.Find(".dxbl-popup").KeyDown(new KeyboardEventArgs { Key = "Escape" });
        Assert.Empty(app.FindAll(".dxbl-popup"));
        Assert.Equal("(nothing)", app.Find("#form-result").TextContent);

        app.Find("#open-form").Click();
        // The secondary button, Close, also closes the popup.
        app.Find(".dxbl-popup-footer .btn-secondary").Click();
        Assert.Empty(app.FindAll(".dxbl-popup"));
    }

    [Fact]
    public void A_dialog_opened_from_a_dialog_shows_on_top_and_closes_alone()
    {
        using var context = new ExampleContext();
        var shown = new List<int>();
        // The handler is subscribed before rendering, so the list gets the Id of each dialog in
        // the order the dialogs are shown.
        context.Get<DialogBoxHandler>().ShowingDialog += dialog => shown.Add(dialog.Id);
        var app = context.RenderApp();
        app.Find("#open-form").Click();

        app.Find(".open-nested").Click();

        Assert.Equal(new[] { 1, 2 }, shown);
        // The nested dialog's popup sits inside the first dialog's markup.
        var nested = app.Find(".dxbl-popup .dxbl-popup");
        nested.QuerySelector(".name-input")!.Input("Ann");
        nested.QuerySelector(".btn-primary")!.Click();
        app.WaitForAssertion(() =>
        {
            Assert.Equal("Ann", app.Find(".nested-result").TextContent);
            // Only the first dialog is left open.
            Assert.Single(app.FindAll(".dxbl-popup"));
        }, TimeSpan.FromSeconds(5));
    }

    [Fact]
    public void Showing_a_web_address_navigates_and_hiding_goes_back()
    {
        using var context = new ExampleContext();
        var app = context.RenderApp();
        var navigation = context.Get<NavigationManager>();
        var viewService = context.Get<IViewService>();

        app.InvokeAsync(() => viewService.ShowView(new ViewCriteria("WebBrowser?Url=http://localhost/secret")));
        Assert.Equal("http://localhost/secret", navigation.Uri);
        app.InvokeAsync(() => viewService.ShowView(new ViewCriteria("WebBrowser?Url=http://localhost/?page=2")));

        app.InvokeAsync(viewService.HideView);
        Assert.Equal("http://localhost/secret", navigation.Uri);
    }

    [Fact]
    public void Can_show_well_formed_addresses_and_known_forms()
    {
        using var context = new ExampleContext();
        var viewService = context.Get<IViewService>();

        // Null criteria cannot be shown.
        Assert.False(viewService.CanShowView(null));
        Assert.True(viewService.CanShowView(new ViewCriteria("WebBrowser?Url=http://localhost/secret")));
        // A space in the host makes the address ill-formed, and criteria with no Url parameter are
        // refused too.
        Assert.False(viewService.CanShowView(new ViewCriteria("WebBrowser?Url=http://bad host/")));
        Assert.False(viewService.CanShowView(new ViewCriteria("WebBrowser")));
        // The name of a known form can be shown.
        Assert.True(viewService.CanShowView(new ViewCriteria(nameof(Example.NameForm))));
    }

    [Fact]
    public void Forms_are_found_in_the_application_assembly_first()
    {
        var example = typeof(App).Assembly;
        var tests = typeof(NameForm).Assembly;

        // The tests' NameForm and the example's share a name, and the first assembly handed to
        // AssemblyContainer decides which one is found. An unknown name throws.
        Assert.Equal(typeof(NameForm), new FormBaseContainer(new AssemblyContainer(tests, example)).GetFormBaseType("NameForm"));
        Assert.Equal(typeof(Example.NameForm), new FormBaseContainer(new AssemblyContainer(example, tests)).GetFormBaseType("NameForm"));
        Assert.Throws<ArgumentException>(() => new FormBaseContainer(new AssemblyContainer(example)).GetFormBaseType("Unknown"));
    }
}

/// <summary>
/// A form with the name of the example's form.
/// </summary>
public class NameForm : FormBase
{
}
