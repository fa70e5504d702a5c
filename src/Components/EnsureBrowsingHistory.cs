/*
 * Renders nothing. On initialization it seeds an empty browsing history with the current address,
 * and leaves a history that already has entries untouched.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace JalreZa.WasmClient.Components;

public class EnsureBrowsingHistory : ComponentBase
{
	[Inject]
	IBrowsingHistory BrowsingHistory { get; set; }
	[Inject]
	NavigationManager NavigationManager { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder) { }
	protected override void OnInitialized()
	{
		if (BrowsingHistory.IsEmpty() == false)
			return;
		BrowsingHistory.PushLocation(NavigationManager.Uri);
	}
}
