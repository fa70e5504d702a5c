using Microsoft.AspNetCore.Components;
using JalreZa.Client.Components;

namespace JalreZa.WasmClient.Components;

/// <summary>
/// Re-renders its content whenever the busy state changes.
/// </summary>
public class BusySpinnerBase : ComponentBase
{
    [Inject]
    protected BusyHandler BusyHandler { get; private set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    protected override Task OnInitializedAsync()
    {
        // The handler is never detached, so the injected instance keeps this component alive.
        BusyHandler.PropertyChanged += BusyHandler_PropertyChanged;

        return base.OnInitializedAsync();
    }

    private void BusyHandler_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        this.StateHasChanged();
    }
}
