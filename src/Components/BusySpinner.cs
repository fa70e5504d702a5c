/*
 * Shows a spinner instead of the child content while BusyHandler reports busy, and the child
 * content otherwise.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace JalreZa.WasmClient.Components;

public class BusySpinner : BusySpinnerBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		if (BusyHandler.IsBusy)
		{
			builder.AddMarkupContent(0, "<div class=\"spinner-border text-primary\"></div>");
			return;
		}
		builder.AddContent(1, ChildContent);
	}
}
