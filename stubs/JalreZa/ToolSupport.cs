// Stand-in for the JalreZa framework (the maker's, not to be had here): the tool support of its
// application server. The answers come from the files that the application serves under server/
// (see README): the dials and the tool and stock permission lists.
using System.Net.Http.Json;
using JalreZa.Caching;
using JalreZa.Data;
using JalreZa.Services;
using JalreZa.Tools;

namespace JalreZa.Components;

public static class ToolSupport
{
    private static HttpClient Http => ServiceProvider.GetService<HttpClient>();

    /// <summary>
    /// Reads the dial from the dial cache, else from the server, and then stores it in the cache.
    /// </summary>
    public static async Task<IDial> GetDialAsync(string code)
    {
        var cache = ServiceProvider.GetService<ISolidDialCache>();
        var dial = await cache.GetDialAsync(code, Array.Empty<Parameter>());
        if (dial == null)
        {
            dial = await Http.GetFromJsonAsync<Dial>($"server/dials/{Uri.EscapeDataString(code)}.json");
            await cache.SetDialAsync(code, dial, Array.Empty<Parameter>());
        }

        return dial;
    }

    public static async Task<IDial[]> GetDialsAsync(IEnumerable<string> codes)
    {
        var dials = new List<IDial>();
        foreach (var code in codes)
            dials.Add(await GetDialAsync(code));

        return dials.ToArray();
    }

    public static Task<bool> HasToolPermissionAsync(string name) => IsListedAsync("server/tool-permissions.json", name);

    public static Task<bool> HasToolPermissionOnStockAsync(string name) => IsListedAsync("server/stock-permissions.json", name);

    private static async Task<bool> IsListedAsync(string list, string name)
        => (await Http.GetFromJsonAsync<string[]>(list)).Contains(name);
}
