/*
 * Component base that re-renders whenever the injected BusyHandler raises PropertyChanged. It
 * subscribes during initialization and unsubscribes in Dispose. Derived markup supplies
 * ChildContent.
 */
using Microsoft.AspNetCore.Components;
using JalreZa.Client.Components;

namespace JalreZa.WasmClient.Components;

public class BusySpinnerBase : ComponentBase, IDisposable
{
    [Inject]
    protected BusyHandler BusyHandler { get; private set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    protected override Task OnInitializedAsync()
    {
        // Detached in Dispose, so the injected instance does not keep this component alive.
        BusyHandler.PropertyChanged += BusyHandler_PropertyChanged;

        return base.OnInitializedAsync();
    }

    private void BusyHandler_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Runs on every PropertyChanged event, whichever property changed.
        this.StateHasChanged();
    }

    public void Dispose()
    {
        BusyHandler.PropertyChanged -= BusyHandler_PropertyChanged;
    }
}
