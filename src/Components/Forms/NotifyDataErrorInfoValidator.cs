/*
 * Renders nothing; when first initialized inside an EditForm, it hooks INotifyDataErrorInfo
 * validation onto the cascaded EditContext. Without a cascaded context it throws on
 * initialization.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace JalreZa.WasmClient.Components.Forms;

public sealed class NotifyDataErrorInfoValidator : ComponentBase
{
    [CascadingParameter]
    public EditContext? CurrentEditContext { get; set; }

    protected override void OnInitialized()
    {
        if (CurrentEditContext is null)
        {
            throw new InvalidOperationException(
                $"{nameof(NotifyDataErrorInfoValidator)} requires a cascading " +
                $"parameter of type {nameof(EditContext)}. For example, you can use " +
                $"{nameof(NotifyDataErrorInfoValidator)} inside an EditForm.");
        }

        // OnInitialized runs once per instance, so a different EditContext cascaded later is not
        // hooked.
        CurrentEditContext.AddNotifyDataErrorInfoValidation();
    }
}
