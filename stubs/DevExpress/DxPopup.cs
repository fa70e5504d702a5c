// Stand-in for DevExpress Blazor's popup (not served by any registry here): a plain modal that
// renders HTML. It renders nothing while not visible; Escape or a click outside closes it where
// allowed and raises Closed.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DevExpress.Blazor;

public interface IPopupElementInfo
{
}

public class PopupClosedEventArgs : EventArgs
{
}

public class DxPopup : ComponentBase, IPopupElementInfo
{
    private bool _shown;
    private bool _focusPending;
    private ElementReference _window;

    /// <summary>
    /// This stub has no VisibleChanged callback, unlike DevExpress's popup, which raises it so
    /// Visible can be two-way bound; here closing only hides the window and raises Closed, and the
    /// owner must set Visible to false, or the next parameter update with Visible still true shows
    /// the window again.
    /// </summary>
    [Parameter] public bool Visible { get; set; }
    [Parameter] public string HeaderText { get; set; }
    [Parameter] public bool ShowHeader { get; set; } = true;
    [Parameter] public bool ShowFooter { get; set; }
    [Parameter] public string BodyText { get; set; }
    [Parameter] public RenderFragment<IPopupElementInfo> BodyContentTemplate { get; set; }
    [Parameter] public RenderFragment<IPopupElementInfo> FooterContentTemplate { get; set; }
    [Parameter] public bool CloseOnEscape { get; set; } = true;
    [Parameter] public bool CloseOnOutsideClick { get; set; } = true;
    [Parameter] public string Width { get; set; }
    [Parameter] public string MaxHeight { get; set; }
    [Parameter] public EventCallback<PopupClosedEventArgs> Closed { get; set; }

    protected override void OnParametersSet()
    {
        _focusPending |= Visible && !_shown;
        _shown = Visible;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!_shown)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dxbl-popup-back");
        builder.AddAttribute(2, "style", "position:fixed;inset:0;display:flex;align-items:center;justify-content:center;background:rgba(0,0,0,.3);z-index:1050");
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CloseAsync(CloseOnOutsideClick)));
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "dxbl-popup");
        builder.AddAttribute(6, "role", "dialog");
        builder.AddAttribute(7, "tabindex", "-1");
        builder.AddAttribute(8, "style", $"background:#fff;padding:1rem;overflow:auto;width:{Width ?? "auto"};max-height:{MaxHeight ?? "none"}");
        builder.AddAttribute(9, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => CloseAsync(CloseOnEscape && e.Key == "Escape")));
        builder.AddEventStopPropagationAttribute(10, "onclick", true);
        builder.AddElementReferenceCapture(11, value => _window = value);
        if (ShowHeader)
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "dxbl-popup-header");
            builder.AddContent(14, HeaderText);
            builder.CloseElement();
        }
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "dxbl-popup-body");
        if (BodyContentTemplate != null)
            builder.AddContent(17, BodyContentTemplate(this));
        else
            builder.AddContent(18, BodyText);
        builder.CloseElement();
        if (ShowFooter)
        {
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "dxbl-popup-footer");
            builder.AddContent(21, FooterContentTemplate?.Invoke(this));
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The window takes the focus when it opens, so that Escape reaches it.
        if (_focusPending)
        {
            _focusPending = false;
            await _window.FocusAsync();
        }
    }

    private async Task CloseAsync(bool allowed)
    {
        if (!allowed || !_shown)
            return;

        _shown = false;
        await Closed.InvokeAsync(new PopupClosedEventArgs());
    }
}
