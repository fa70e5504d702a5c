/*
 * Renders the base class's DisplayText as the text of a single span element.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace JalreZa.WasmClient.Components;

public class DialText : DialTextBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "span");
		builder.AddContent(1, DisplayText);
		builder.CloseElement();
	}
}
