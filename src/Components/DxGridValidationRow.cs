/*
 * Renders the Errors text in a div with the validation-message class, and nothing at all when
 * Errors is null or empty.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace JalreZa.WasmClient.Components;

public class DxGridValidationRow : DxGridValidationRowBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		if (!string.IsNullOrEmpty(Errors))
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "validation-message");
			builder.AddContent(2, Errors);
			builder.CloseElement();
		}
	}
}
