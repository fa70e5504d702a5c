/*
 * Turns Value into display text by finding the matching entry in the dial named by DialCode and
 * reading its display property. The text is recomputed, and awaited, each time parameters are set,
 * before the base handler runs.
 */
using System.Threading.Tasks;
using JalreZa.Components;
using JalreZa.Tools;
using Microsoft.AspNetCore.Components;

namespace JalreZa.WasmClient.Components;

public class DialTextBase : ComponentBase
    {
    [Parameter]
    public string DialCode { get; set; }

    [Parameter]
    public object Value { get; set; }

    [Parameter]
    public string ValueMember { get; set; }

    [Parameter]
    public string DisplayMember { get; set; }

    protected string DisplayText { get; private set; }

    protected override async Task OnParametersSetAsync()
        {
        await DisplayTextAsync();

        await base.OnParametersSetAsync();
        }

    private async Task DisplayTextAsync()
        {
        if (!string.IsNullOrEmpty(DialCode) && Value != null)
            {
            IDial? dial = await ToolSupport.GetDialAsync(DialCode);
            // Empty member names fall back to the dial's own ValueMember and DisplayMember, so
            // callers name them only to override the dial.
            string valueMember = string.IsNullOrEmpty(ValueMember) ? dial.ValueMember : ValueMember;
            string displayMember = string.IsNullOrEmpty(DisplayMember) ? dial.DisplayMember : DisplayMember;
            // A missing entry or a null property value gives an empty string, the same as an empty
            // code or a null Value.
            DisplayText = dial.GetEntry(valueMember, Value)?.GetPropertyValue(displayMember)?.ToString() ?? string.Empty;
            }
        else
            {
            DisplayText = string.Empty;
            }
        }
    }
