/*
 * When a date editor's drop-down opens, calls the JavaScript function named by FunctionIdentifier.
 * It passes DropDownSelector and the localized hour, minute and second labels. Closing the
 * drop-down does nothing.
 */
using Microsoft.JSInterop;

namespace JalreZa.WasmClient.Services;

using JalreZa.WasmClient.Properties;

public sealed class DxDateEditLocalizer
{
    private IJSRuntime JsRuntime;

    public string DropDownSelector { get; set; } = string.Empty;
    public string FunctionIdentifier { get; set; } = string.Empty;

    public DxDateEditLocalizer(IJSRuntime jsRuntime)
    {
        JsRuntime = jsRuntime;
    }

    public async Task DropDownVisibleChanged(bool isVisible)
    {
        if (isVisible) {
            await JsRuntime.InvokeVoidAsync(FunctionIdentifier, DropDownSelector,
                Resources.DxDateEditLocalizer_Hour, Resources.DxDateEditLocalizer_Minute, Resources.DxDateEditLocalizer_Second);
        }
    }
}
