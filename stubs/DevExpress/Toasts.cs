// Stand-in for DevExpress Blazor's toast notifications (not served by any registry here): the
// service keeps the toasts it is given and DxToastProvider shows them on the page until clicked.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DevExpress.Blazor;

public class ToastOptions
{
    public ToastRenderStyle RenderStyle { get; set; }
    public string Text { get; set; }
}

public interface IToastNotificationService
{
    void ShowToast(ToastOptions options);
}

public class ToastNotificationService : IToastNotificationService
{
    public List<ToastOptions> Toasts { get; } = new();

    public event Action Changed;

    public void ShowToast(ToastOptions options)
    {
        Toasts.Add(options);
        Changed?.Invoke();
    }

    public void Close(ToastOptions options)
    {
        Toasts.Remove(options);
        Changed?.Invoke();
    }
}

public class DxToastProvider : ComponentBase, IDisposable
{
    [Inject]
    private ToastNotificationService Service { get; set; }

    protected override void OnInitialized() => Service.Changed += OnChanged;

    private void OnChanged() => InvokeAsync(StateHasChanged);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dxbl-toast-container");
        builder.AddAttribute(2, "style", "position:fixed;right:1rem;bottom:1rem;z-index:1100");
        foreach (var toast in Service.Toasts)
        {
            builder.OpenElement(3, "div");
            builder.SetKey(toast);
            builder.AddAttribute(4, "class", $"dxbl-toast alert alert-{toast.RenderStyle.ToString().ToLowerInvariant()}");
            builder.AddAttribute(5, "role", "status");
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create(this, () => Service.Close(toast)));
            builder.AddContent(7, toast.Text);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    public void Dispose() => Service.Changed -= OnChanged;
}
