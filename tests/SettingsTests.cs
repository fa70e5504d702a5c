/*
 * Tests the application ConfigurationManager over in-memory configuration. It reads values under
 * the JalreZa section and connection strings through a ConnectionString suffix, falls back to the
 * caller's defaults for empty or missing values, and lets SetValue override both.
 */
using Microsoft.Extensions.Configuration;
using ConfigurationManager = JalreZa.WasmClient.Application.ConfigurationManager;

namespace JalreZa.WasmClient.Tests;

public class SettingsTests
{
    // The manager caches in a dictionary that all instances share, so each test reads names of its own.
    private static ConfigurationManager Create(params (string Key, string Value)[] settings)
        => new(new ConfigurationBuilder().AddInMemoryCollection(settings.Select(i => new KeyValuePair<string, string?>(i.Key, i.Value))).Build());

    [Fact]
    public void Reads_settings_and_connection_strings()
    {
        var manager = Create(("JalreZa:Settings_Port", "8080"), ("ConnectionStrings:Settings_Main", "Server=here"));

        Assert.Equal(8080, manager.GetValue<int>("Settings_Port"));
        // The ConnectionString suffix maps the name to ConnectionStrings:Settings_Main.
        Assert.Equal("Server=here", manager.GetValue<string>("Settings_MainConnectionString"));
        // A missing string setting with no default yields an empty string, not null.
        Assert.Equal(string.Empty, manager.GetValue<string>("Settings_Missing"));
    }

    [Fact]
    public void Empty_and_missing_settings_give_the_callers_default_until_a_value_is_set()
    {
        var manager = Create(("JalreZa:Rules_Empty", ""), ("JalreZa:Rules_Set", "from configuration"));

        Assert.Equal("default", manager.GetValue("Rules_Empty", "default"));
        Assert.Equal("first", manager.GetValue("Rules_Missing", "first"));
        // Each call to a missing setting returns its own default, so the first default is not
        // kept.
        Assert.Equal("second", manager.GetValue("Rules_Missing", "second"));
        Assert.Equal("none", manager.GetValue("Rules_MissingConnectionString", "none"));

        manager.SetValue("Rules_Missing", "set");
        manager.SetValue("Rules_Set", "set");
        Assert.Equal("set", manager.GetValue("Rules_Missing", "third"));
        // Create() has no settings at all, so the value read here can only come from the SetValue
        // above.
        Assert.Equal("set", Create().GetValue<string>("Rules_Set"));
    }
}
