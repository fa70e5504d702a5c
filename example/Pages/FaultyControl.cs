using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace JalreZa.WasmClient.Example.Pages;

/// <summary>
/// A control whose rendering throws when told to fail.
/// </summary>
public class FaultyControl : ComponentBase
{
    [Parameter]
    public bool Fail { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Fail)
            throw new InvalidOperationException("The control failed to render.");

        builder.AddContent(0, "The control renders.");
    }
}
