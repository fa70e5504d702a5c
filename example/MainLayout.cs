using DevExpress.Blazor;
using JalreZa.WasmClient.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace JalreZa.WasmClient.Example;

/// <summary>
/// Places the library's components around the page. The dialogs stand outside the busy spinner,
/// so that a form stays open while it works.
/// </summary>
public class MainLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ExceptionHandlerBoundary>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(builder2 =>
        {
            builder2.OpenComponent<BusySpinner>(2);
            builder2.AddAttribute(3, nameof(BusySpinner.ChildContent), Body);
            builder2.CloseComponent();
        }));
        builder.CloseComponent();
        builder.OpenComponent<DialogBox>(4);
        builder.CloseComponent();
        builder.OpenComponent<MessageBox>(5);
        builder.CloseComponent();
        builder.OpenComponent<DxToastProvider>(6);
        builder.CloseComponent();
        builder.OpenElement(7, "footer");
        builder.OpenComponent<VersionInfo>(8);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenComponent<EnsureBrowsingHistory>(9);
        builder.CloseComponent();
    }
}
