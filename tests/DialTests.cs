/*
 * Tests of the dial text component and of LocalStorageDialCache, each on a fresh ExampleContext
 * whose Storage dictionary stands for browser local storage and whose server notes each path asked
 * for. A test can therefore count server requests and read or tamper with the stored items.
 * ToolSupport.GetDialAsync fills the cache on a miss, and the other tests drive the
 * ISolidDialCache members directly.
 */
using Bunit;
using JalreZa.Caching;
using JalreZa.Components;
using JalreZa.Data;
using JalreZa.Tools;
using JalreZa.WasmClient.Components;
using JalreZa.WasmClient.Example;
using JalreZa.WasmClient.Security.Authentication;

namespace JalreZa.WasmClient.Tests;

public class DialTests
{
    private static readonly Parameter[] None = Array.Empty<Parameter>();

    [Fact]
    public void Dial_text_shows_the_display_text_of_the_value()
    {
        using var context = new ExampleContext();

        // The dial loads asynchronously, hence WaitForAssertion; value 2 has an entry in Colors,
        // while 9 has none and renders an empty span.
        var text = context.Render<DialText>(parameters => parameters.Add(i => i.DialCode, "Colors").Add(i => i.Value, 2));

        text.WaitForAssertion(() => Assert.Equal("<span>Green</span>", text.Markup));
        text.Render(parameters => parameters.Add(i => i.Value, 9));
        text.WaitForAssertion(() => Assert.Equal("<span></span>", text.Markup));
    }

    [Fact]
    public async Task Dials_are_cached_compressed_in_local_storage_and_read_back()
    {
        using var context = new ExampleContext();
        var cache = Assert.IsType<LocalStorageDialCache>(context.Get<ISolidDialCache>());

        await ToolSupport.GetDialAsync("Colors");
        await ToolSupport.GetDialAsync("Colors");

        Assert.Single(context.Server.Requests, "/server/dials/Colors.json");
        // The Id attribute of the index's Dial element names the storage key of the item that
        // holds the dial.
        var id = System.Xml.Linq.XElement.Parse(context.Storage["DialCache"]).Element("Dial")!.Attribute("Id")!.Value;
        // The item is stored as a JSON string, so its quotes are trimmed before base64 decoding.
        var bytes = Convert.FromBase64String(context.Storage[id].Trim('"'));
        Assert.Equal(new byte[] { 0x1f, 0x8b }, bytes[..2]);
        // The string "2" and the int 3 both match, because Dial compares values in their invariant
        // text form.
        Assert.Equal("Green", cache.GetDial("Colors", None)!.GetEntry("Id", "2").GetPropertyValue("Name"));
        Assert.Equal("Blue", (await cache.GetDialAsync("Colors", None))!.GetEntry("Id", 3).GetPropertyValue("Name"));

        await cache.SetDialAsync("Colors", new Dial { ValueMember = "Id", DisplayMember = "Name" }, None);
        Assert.Empty(((Dial)cache.GetDial("Colors", None)!).Entries);
        // The index plus one dial item means that replacing a dial leaves no earlier item behind.
        Assert.Equal(2, context.Storage.Count);

        // A lookup while a save waits on the storage under the lock reads as a miss at once.
        var held = new TaskCompletionSource();
        context.LocalStorage.Held = held.Task;
        var saving = cache.SetDialAsync("Sizes", new Dial(), None);
        // The lookup runs on another thread, so a lookup that blocked on the lock would fail the
        // five-second wait.
        var lookup = Task.Run(() => cache.GetDial("Colors", None));
        Assert.True(lookup.Wait(TimeSpan.FromSeconds(5)));
        Assert.Null(lookup.Result);
        held.SetResult();
        await saving;
        Assert.NotNull(cache.GetDial("Colors", None));
    }

    [Fact]
    public void The_preloaded_dials_are_loaded_when_a_user_signs_in()
    {
        using var context = new ExampleContext();
        // The preloader is resolved first so that it exists when the user signs in.
        context.Get<ToolPreloader>();

        context.Get<CurrentUserService>().CurrentUser = new ExampleUser("alice");

        var cache = context.Get<ISolidDialCache>();
        // Preloading runs in the background, so the test polls for the dial.
        Assert.True(SpinWait.SpinUntil(() => cache.GetDial("Sizes", None) != null, TimeSpan.FromSeconds(5)));
        Assert.NotNull(cache.GetDial("Colors", None));
    }

    [Fact]
    public async Task Entries_are_told_apart_by_their_parameters_and_removed_by_code()
    {
        using var context = new ExampleContext();
        var cache = context.Get<ISolidDialCache>();
        var dial = new Dial { ValueMember = "Id", DisplayMember = "Name" };
        var shop = new[] { new Parameter("Shop", 1) };

        await cache.SetDialAsync("Colors", dial, shop);
        // An entry stored with Shop 1 is found only with Shop 1; no parameters and Shop 2 both
        // miss.
        Assert.Null(cache.GetDial("Colors", None));
        Assert.NotNull(cache.GetDial("Colors", shop));
        Assert.Null(cache.GetDial("Colors", new[] { new Parameter("Shop", 2) }));

        await cache.SetDialAsync("Colors", dial, None);
        await cache.SetDialAsync("Sizes", dial, None);
        // This removes the entries of every parameter set for the code, which leaves the index and
        // the Sizes item in storage.
        await cache.RemoveDialAsync("Colors");
        Assert.Null(await cache.GetDialAsync("Colors", shop));
        Assert.Null(await cache.GetDialAsync("Colors", None));
        Assert.NotNull(await cache.GetDialAsync("Sizes", None));
        Assert.Equal(2, context.Storage.Count);
    }

    [Fact]
    public async Task A_missing_item_or_an_index_of_another_version_reads_as_a_miss()
    {
        using var context = new ExampleContext();
        context.Storage["DialCache"] = "<DialCache Version=\"0.9\"><Dial Code=\"Colors\" Id=\"old\" /></DialCache>";
        context.Storage["old"] = "\"\"";

        var cache = context.Get<ISolidDialCache>();
        Assert.Null(cache.GetDial("Colors", None));
        Assert.False(context.Storage.ContainsKey("DialCache"));

        await cache.SetDialAsync("Colors", new Dial(), None);
        // This deletes the item that the save just wrote, so the index points at an item that is
        // no longer there.
        context.Storage.Remove(context.Storage.Keys.Single(i => i != "DialCache" && i != "old"));
        Assert.Null(cache.GetDial("Colors", None));
        Assert.Null(await cache.GetDialAsync("Colors", None));
    }
}
