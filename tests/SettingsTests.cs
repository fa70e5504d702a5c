using JalreZa.WasmClient.Application;
using Microsoft.Extensions.Configuration;
using ConfigurationManager = JalreZa.WasmClient.Application.ConfigurationManager;

namespace JalreZa.WasmClient.Tests;

public class SettingsTests
{
    private static ConfigurationManager Create(params (string Key, string Value)[] settings)
        => new(new ConfigurationBuilder().AddInMemoryCollection(settings.Select(i => new KeyValuePair<string, string?>(i.Key, i.Value))).Build());

    [Fact]
    public void Reads_settings_and_connection_strings()
    {
        var manager = Create(("JalreZa:Settings_Port", "8080"), ("ConnectionStrings:Settings_Main", "Server=here"));

        Assert.Equal(8080, manager.GetValue<int>("Settings_Port"));
        Assert.Equal("Server=here", manager.GetValue<string>("Settings_MainConnectionString"));
        Assert.Equal(string.Empty, manager.GetValue<string>("Settings_Missing"));
    }
}
