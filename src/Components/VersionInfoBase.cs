/*
 * Shows the running app's version and checks every five minutes whether a newer one is reported.
 * The timer triggers ApplicationStateCommand, the reply is compared with the entry assembly's
 * version, and the component re-renders with IsOutdated and LatestVersion.
 */
using JalreZa.Extensions;
using JalreZa.Library.Monitor;
using JalreZa.Threading;
using Microsoft.AspNetCore.Components;
using System.Timers;

namespace JalreZa.WasmClient.Components;

public class VersionInfoBase : ComponentBase, IDisposable
{

	System.Timers.Timer? _timer;

	public string CurrentVersion { get; set; } = string.Empty;
	public bool IsOutdated { get; private set; }
	public string LatestVersion { get; private set; } = string.Empty;

	protected override void OnInitialized()
	{
		base.OnInitialized();
		_timer = new System.Timers.Timer(TimeSpan.FromMinutes(5).TotalMilliseconds);
		_timer.Elapsed += _timer_Elapsed;
		_timer.Start();
		CurrentVersion = System.Reflection.Assembly.GetEntryAssembly()!.GetName().Version?.ToString(3) ?? string.Empty;
	}

	void _timer_Elapsed(object? sender, ElapsedEventArgs e)
	{
		// Stopped while the check runs so slow replies cannot overlap; restarted once the check
		// ends, failed or not, unless the component is disposed by then.
		_timer!.Stop();
		ApplicationStateCommand.ExecuteAsync().ContinueWith(t =>
		{
			_timer?.Start();
			// The app counts as outdated only when both strings parse and the reply is higher,
			// e.g. 2.4.1 against 2.5.0 is true, while an unparsable reply is false.
			IsOutdated = Version.TryParse(CurrentVersion, out var currentVersion) &&
									 Version.TryParse(t.Result, out var version) &&
									 version > currentVersion;
			LatestVersion = t.Result;
			StateHasChanged();
		}, Async.SynchronizationContextTaskScheduler).HandleException();
	}

	public void Dispose()
	{
		// Setting the field to null keeps a pending check from restarting the timer.
		_timer?.Dispose();
		_timer = null;
	}
}
