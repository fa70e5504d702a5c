/*
 * Covers the client services. It checks the VersionInfo update check, the localization texts, the
 * date-edit caption script call, the logger provider that routes exceptions to the handler, and
 * recovery from a rendering error. Private members of VersionInfoBase are reached by reflection,
 * so a timer tick can be forced instead of waited for.
 */
using System.Reflection;
using Bunit;
using DevExpress.Blazor.Localization;
using JalreZa.WasmClient.Components;
using JalreZa.WasmClient.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalreZa.WasmClient.Tests;

public class ServicesTests
{
    [Fact]
    public void Version_info_marks_the_application_outdated_when_the_server_reports_a_newer_version()
    {
        using var context = new ExampleContext();
        var info = context.Render<VersionInfo>();
        Assert.NotEmpty(info.Find("span.version-info").TextContent);
        // Set below the 1.1.0 reported by /server/version.txt, so a successful check finds a newer
        // version.
        info.Instance.CurrentVersion = "1.0.0";

        // The timer ticks every five minutes; its tick is run at once, on the renderer's context.
        var tick = typeof(VersionInfoBase).GetMethod("_timer_Elapsed", BindingFlags.NonPublic | BindingFlags.Instance)!;
        var timer = (System.Timers.Timer)typeof(VersionInfoBase).GetField("_timer", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(info.Instance)!;

        // A failed check still starts the timer again.
        context.Server.Failing.Add("/server/version.txt");
        // InvokeAsync is not awaited here, hence the spin wait on the timer that follows.
        info.InvokeAsync(() => tick.Invoke(info.Instance, new object?[] { null, null }));
        // Gives the failed fetch up to five seconds to re-enable the timer.
        Assert.True(SpinWait.SpinUntil(() => timer.Enabled, TimeSpan.FromSeconds(5)));
        Assert.False(info.Instance.IsOutdated);

        context.Server.Failing.Clear();
        info.InvokeAsync(() => tick.Invoke(info.Instance, new object?[] { null, null }));

        // The check finishes asynchronously, so this waits for the title to name the newer
        // version.
        info.WaitForAssertion(() => Assert.Equal("A new version (1.1.0) is available.", info.Find("i.version-info-outdated").GetAttribute("title")));
        Assert.Equal("1.1.0", info.Instance.LatestVersion);
    }

    [Fact]
    public async Task Texts_come_from_the_applications_resources_and_date_captions_go_to_the_script()
    {
        using var context = new ExampleContext();
        var localization = context.Get<IDxLocalizationService>();
        var localizer = context.Get<DxDateEditLocalizer>();

        Assert.Equal("Today", localization.GetString("DateEdit_Today"));
        // An unknown key comes back unchanged as the key itself.
        Assert.Equal("Grid_Unknown", localization.GetString("Grid_Unknown"));

        // Closes and then opens the drop-down; VerifyInvoke below expects exactly one call, so
        // only the opening reaches the script.
        await localizer.DropDownVisibleChanged(false);
        await localizer.DropDownVisibleChanged(true);
        var call = context.JSInterop.VerifyInvoke("exampleDateCaptions");
        // The call receives the drop-down selector followed by the hour, minute and second
        // captions.
        Assert.Equal(new object[] { "#date-drop-down", "Hour", "Minute", "Second" }, call.Arguments);
    }

    [Fact]
    public void Logged_warnings_and_errors_with_an_exception_reach_the_exception_handler()
    {
        using var context = new ExampleContext();
        var app = context.RenderApp();
        // The exception logger is picked by type from all registered ILoggerProviders.
        var logger = context.Services.GetServices<ILoggerProvider>().OfType<ExceptionLoggerProvider>().Single().CreateLogger("Any");

        // Only the warning has both an exception and a level of Warning or higher, so the
        // information entry and the exception-less error show nothing.
        app.InvokeAsync(() =>
        {
            logger.LogInformation(new InvalidOperationException("Information"), "Ignored");
            logger.LogError("No exception");
            logger.LogWarning(new InvalidOperationException("Warning"), "Shown");
        });

        Assert.Equal("Warning", app.Find(".dxbl-popup-body").TextContent);
    }

    [Fact]
    public void A_rendering_error_reaches_the_exception_handler_and_the_page_stays()
    {
        using var context = new ExampleContext();
        var app = context.RenderApp();

        // #break makes a control throw while it renders.
        app.Find("#break").Click();

        Assert.Equal("The control failed to render.", app.Find(".dxbl-popup-body").TextContent);
        // The page content survives the error, so the form button is still there.
        Assert.NotNull(app.Find("#open-form"));
    }
}
