// Stand-in for DevExpress Blazor's toolbar and its items (not served by any registry here): a
// plain HTML toolbar of buttons.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DevExpress.Blazor;

public class ToolbarItemClickEventArgs : EventArgs
{
}

public class DxToolbar : ComponentBase
{
    /// <summary>
    /// This stub accepts ItemRenderStyleMode but never reads it, whereas DevExpress's toolbar
    /// applies it to how all its items look.
    /// </summary>
    [Parameter] public ToolbarRenderStyleMode ItemRenderStyleMode { get; set; }
    [Parameter] public RenderFragment Items { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dxbl-toolbar");
        builder.AddAttribute(2, "role", "toolbar");
        builder.AddContent(3, Items);
        builder.CloseElement();
    }
}

public class DxToolbarItem : ComponentBase
{
    [Parameter] public bool BeginGroup { get; set; }
    [Parameter] public string CssClass { get; set; }
    [Parameter] public string IconCssClass { get; set; }
    [Parameter] public ButtonRenderStyle RenderStyle { get; set; }
    [Parameter] public ToolbarItemRenderStyleMode RenderStyleMode { get; set; }
    [Parameter] public string Text { get; set; }
    [Parameter] public string Tooltip { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public EventCallback<ToolbarItemClickEventArgs> Click { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var outline = RenderStyleMode == ToolbarItemRenderStyleMode.Outline ? "outline-" : string.Empty;
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", $"btn btn-{outline}{RenderStyle.ToString().ToLowerInvariant()}{(BeginGroup ? " ms-2" : string.Empty)} {CssClass}");
        builder.AddAttribute(3, "title", Tooltip);
        builder.AddAttribute(4, "disabled", !Enabled);
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Click.InvokeAsync(new ToolbarItemClickEventArgs())));
        if (!string.IsNullOrEmpty(IconCssClass))
        {
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "class", IconCssClass);
            builder.CloseElement();
        }
        builder.AddContent(8, Text);
        builder.CloseElement();
    }
}
