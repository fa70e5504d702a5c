using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace JalreZa.WasmClient.Components;

/// <summary>
/// Sends rendering errors to the central exception handler and keeps the child content on screen
/// instead of an error view.
/// </summary>
public sealed class ExceptionHandlerBoundary : ErrorBoundary
    {
    [Inject]
    private IExceptionHandler ExceptionHandler { get; set; }

    protected override Task OnErrorAsync(Exception exception)
        {
        ExceptionHandler.HandleException(exception);
        return Task.CompletedTask;
        }

    /// <summary>
    /// Always renders ChildContent, never an error template.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        builder.AddContent(0, ChildContent);
        }

    protected override bool ShouldRender()
        {
        if (CurrentException != null)
            {
            // An exception occurred and was handled by OnErrorAsync. Treat as recovered.
            Recover();

            // Don't re-render in this case. Otherwise we'd see the ChildContent again, but
            // in an error state (e.g., due to a cascading parameter being null), and infinitely recursively call Recover.
            // However, rendering ChildContent without an error is crucial after some exceptions
            // (e.g., when rendering an element with a ref that was not actually created).
            return false;
            }

        return base.ShouldRender();
        }
    }
