/*
 * Renders a plain-style DevExpress toolbar inside a div that carries CssClass, and renders nothing
 * when Visible is false.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace JalreZa.WasmClient.Components;

public class MainToolbar : MainToolbarBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		if (Visible)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", CssClass);
			builder.OpenComponent<DxToolbar>(2);
			builder.AddAttribute(3, "ItemRenderStyleMode", ToolbarRenderStyleMode.Plain);
			// The child content becomes the toolbar's Items fragment, so callers place toolbar
			// item components there.
			builder.AddAttribute(4, "Items", (RenderFragment)(builder2 =>
			{
				builder2.AddContent(5, ChildContent);
			}));
			builder.CloseComponent();
			builder.CloseElement();
		}
	}
}
