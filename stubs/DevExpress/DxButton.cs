// Stand-in for DevExpress Blazor's button (not served by any registry here): a plain HTML button.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DevExpress.Blazor;

public class DxButton : ComponentBase
{
    [Parameter] public string Text { get; set; }
    [Parameter] public string IconCssClass { get; set; }
    [Parameter] public string CssClass { get; set; }
    [Parameter] public ButtonRenderStyle RenderStyle { get; set; } = ButtonRenderStyle.Primary;
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public EventCallback<MouseEventArgs> Click { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Visible)
            return;

        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", $"btn btn-{RenderStyle.ToString().ToLowerInvariant()} {CssClass}");
        builder.AddAttribute(3, "disabled", !Enabled);
        builder.AddAttribute(4, "onclick", Click);
        if (!string.IsNullOrEmpty(IconCssClass))
        {
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "class", IconCssClass);
            builder.CloseElement();
        }
        builder.AddContent(7, Text);
        builder.CloseElement();
    }
}
