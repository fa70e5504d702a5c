/*
 * Tests the main toolbar and its command plumbing in the example app. It covers the busy spinner,
 * the page's toolbar items and their disabled state, and the colouring of the save item. It also
 * checks how ToolbarCommandItem runs synchronous and asynchronous commands and when
 * CommandContainer redraws. ExampleCommand takes a name, an action and, optionally, a CanExecute
 * function.
 */
using Bunit;
using DevExpress.Blazor;
using JalreZa.Client.Components;
using JalreZa.WasmClient.Components;
using JalreZa.WasmClient.Example;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace JalreZa.WasmClient.Tests;

public class ToolbarTests
{
    [Fact]
    public void The_spinner_replaces_the_page_while_a_form_works()
    {
        using var context = new ExampleContext();
        var app = context.RenderApp();
        app.Find("#open-form").Click();
        app.Find(".name-input").Input("Bob");

        // Saving starts work that replaces the page with the spinner until it ends, which the test
        // allows up to five seconds.
        app.Find(".dxbl-popup-footer .btn-primary").Click();

        Assert.NotNull(app.Find(".spinner-border"));
        Assert.Empty(app.FindAll("#open-form"));
        app.WaitForAssertion(() => Assert.NotNull(app.Find("#open-form")), TimeSpan.FromSeconds(5));
    }

    [Fact]
    public void The_toolbar_shows_the_page_commands_and_empties_on_navigation()
    {
        using var context = new ExampleContext();
        var app = context.RenderApp();
        // Lists each button's text, adding (disabled) when the attribute is set, joined by spaces.
        string Items() => string.Join(" ", app.FindAll(".main-toolbar button").Select(i => i.TextContent + (i.HasAttribute("disabled") ? "(disabled)" : "")));

        Assert.Equal("Edit Save(disabled)", Items());
        Assert.True(app.Find("#container-save").HasAttribute("disabled"));
        // Clicking Edit enables Save, both on the toolbar and on the #container-save button.
        app.Find(".main-toolbar button").Click();
        Assert.Equal("Edit Save", Items());
        Assert.Contains("btn-outline-success", app.FindAll(".main-toolbar button")[1].ClassList);
        Assert.False(app.Find("#container-save").HasAttribute("disabled"));

        app.InvokeAsync(() => context.Get<NavigationManager>().NavigateTo("secret"));
        // Leaving the page clears its items, and coming back restores them in their first state.
        Assert.Equal("", Items());
        app.InvokeAsync(() => context.Get<NavigationManager>().NavigateTo("/"));
        Assert.Equal("Edit Save(disabled)", Items());
    }

    [Fact]
    public void The_save_item_is_coloured_by_the_edit_state()
    {
        using var context = new ExampleContext();
        var command = new ExampleCommand("Save", () => { });
        (ButtonRenderStyle, ToolbarItemRenderStyleMode) Style(bool dirty, bool busy, bool savable)
        {
            var item = context.Render(ToolbarCommandItem.RenderSave(new MainToolbar(), command, new ExampleDocument { IsDirty = dirty, IsBusy = busy, IsSavable = savable }));
            var toolbarItem = item.FindComponent<DxToolbarItem>().Instance;
            return (toolbarItem.RenderStyle, toolbarItem.RenderStyleMode);
        }

        // Dirty and savable gives an outline Success style, dirty but not savable gives outline
        // Danger, and busy or clean falls back to contained with no style.
        Assert.Equal((ButtonRenderStyle.Success, ToolbarItemRenderStyleMode.Outline), Style(true, false, true));
        Assert.Equal((ButtonRenderStyle.Danger, ToolbarItemRenderStyleMode.Outline), Style(true, false, false));
        Assert.Equal((ButtonRenderStyle.None, ToolbarItemRenderStyleMode.Contained), Style(true, true, true));
        Assert.Equal((ButtonRenderStyle.None, ToolbarItemRenderStyleMode.Contained), Style(false, false, true));
    }

    [Fact]
    public async Task Toolbar_items_run_their_command_and_show_its_name_as_asked()
    {
        using var context = new ExampleContext();
        var runs = new List<string>();
        var completion = new TaskCompletionSource();
        var sync = new ExampleCommand("Edit", () => runs.Add("sync"));
        // The async command waits on completion, so the test can see the click still pending.
        var async = new ExampleAsyncCommand("Load", async () => { runs.Add("async"); await completion.Task; runs.Add("awaited"); });

        var owner = context.Render<MainToolbar>().Instance;

        var items = context.Render(builder =>
        {
            // Tooltip mode moves the command name into the title and leaves the button text empty;
            // the text argument replaces the shown name.
            builder.AddContent(0, ToolbarCommandItem.Render(owner, sync, commandNameDisplayMode: CommandNameDisplayMode.Tooltip));
            builder.AddContent(1, ToolbarCommandItem.Render(owner, async, text: "Reload"));
        });
        items.FindAll("button")[0].Click();
        var clicked = items.FindAll("button")[1].ClickAsync(new MouseEventArgs());
        // The click stays incomplete until the command's awaited task completes.
        Assert.False(clicked.IsCompleted);
        completion.SetResult();
        await clicked;

        Assert.Equal(new[] { "sync", "async", "awaited" }, runs);
        Assert.Equal(("", "Edit"), (items.FindAll("button")[0].TextContent, items.FindAll("button")[0].GetAttribute("title")));
        Assert.Equal("Reload", items.FindAll("button")[1].TextContent);
        // A null command is rejected when the item is built.
        Assert.Throws<ArgumentNullException>(() => ToolbarCommandItem.Render(owner, null));
    }

    [Fact]
    public void A_command_container_redraws_its_content_when_the_command_or_requery_says_so()
    {
        using var context = new ExampleContext();
        var allowed = false;
        // CanExecute reads allowed, so changing the flag alone does not redraw the container.
        var command = new ExampleCommand("Save", () => { }, () => allowed);
        var commandManager = new CommandManager();
        var container = context.Render<CommandContainer>(parameters => parameters
            .Add(i => i.Command, command)
            .Add(i => i.RequerySuggested, commandManager)
            .Add(i => i.ChildContent, builder => builder.AddContent(0, command.CanExecute(null))));

        allowed = true;
        container.InvokeAsync(command.RaiseCanExecuteChanged);
        // RaiseCanExecuteChanged makes the container render its content again.
        Assert.Equal("True", container.Markup);

        allowed = false;
        container.InvokeAsync(commandManager.InvalidateRequerySuggested);
        // InvalidateRequerySuggested on the CommandManager passed as RequerySuggested has the same
        // effect.
        Assert.Equal("False", container.Markup);
    }
}
