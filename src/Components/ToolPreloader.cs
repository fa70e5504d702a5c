/*
 * Listens for authentication changes and, once the user is signed in, starts loading the dials
 * listed in the PreloadedDialCodes setting.
 */
using JalreZa.Components;
using JalreZa.Extensions;
using Microsoft.AspNetCore.Components.Authorization;

namespace JalreZa.WasmClient.Components;

public sealed class ToolPreloader
{

	AuthenticationStateProvider _authenticationStateProvider;

	public ToolPreloader(AuthenticationStateProvider authenticationStateProvider)
	{
		_authenticationStateProvider = authenticationStateProvider;
		_authenticationStateProvider.AuthenticationStateChanged += AuthenticationStateProvider_AuthenticationStateChanged;
	}

	/// <summary>
	/// Every authentication change runs this handler, so preloading starts again after each change
	/// that leaves a signed-in user.
	/// </summary>
	async void AuthenticationStateProvider_AuthenticationStateChanged(Task<AuthenticationState> task)
	{
		var authState = await task;
		if (authState.User.Identity!.IsAuthenticated)
		{
			PreloadDials();
		}
	}

	void PreloadDials()
	{
		// The setting is a comma-separated list with empty items dropped, e.g. "a,,b" gives two
		// codes. A missing setting gives null, and nothing is preloaded.
		var dialCodes = ApplicationContext.ConfigurationManager.GetValue<string>("PreloadedDialCodes")?.Split(',', StringSplitOptions.RemoveEmptyEntries);
		if (dialCodes?.Length > 0)
			ToolSupport.GetDialsAsync(dialCodes).HandleException();
	}
}
