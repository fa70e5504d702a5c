using System.Net;
using Bunit;
using JalreZa.WasmClient.Example;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.JSInterop;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalreZa.WasmClient.Tests;

/// <summary>
/// The example's services, as example/Program.cs registers them, over the example's server files
/// and an in-memory browser local storage.
/// </summary>
public class ExampleContext : BunitContext
{
    public ExampleContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        var configuration = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "wwwroot", "appsettings.json")).Build();
        // bunit's stand-in authorization service gives way to the real one.
        Services.RemoveAll<IAuthorizationService>();
        Services.AddExampleServices(configuration, "http://localhost/");
        Services.AddSingleton(new HttpClient(Server) { BaseAddress = new Uri("http://localhost/") });
        LocalStorage = new LocalStorageRuntime(Storage, JSInterop.JSRuntime);
        Services.AddSingleton<IJSRuntime>(LocalStorage);
        JalreZa.Services.ServiceProvider.Current = Services;
    }

    public Dictionary<string, string> Storage { get; } = new();

    public LocalStorageRuntime LocalStorage { get; }

    public ServerFiles Server { get; } = new();

    public T Get<T>() => Services.GetRequiredService<T>();

    /// <summary>
    /// The example's application, once its router has rendered the page.
    /// </summary>
    public IRenderedComponent<App> RenderApp()
    {
        var app = Render<App>();
        app.WaitForElement("#user");
        return app;
    }
}

/// <summary>
/// Serves the files of example/wwwroot and notes the paths asked for.
/// </summary>
public class ServerFiles : HttpMessageHandler
{
    public List<string> Requests { get; } = new();

    /// <summary>
    /// Paths that are answered as not found, as when the server cannot be reached.
    /// </summary>
    public HashSet<string> Failing { get; } = new();

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        Requests.Add(request.RequestUri!.AbsolutePath);
        var path = Path.Combine(AppContext.BaseDirectory, "wwwroot", request.RequestUri.AbsolutePath.TrimStart('/'));
        return Task.FromResult(File.Exists(path) && !Failing.Contains(request.RequestUri.AbsolutePath)
            ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(File.ReadAllText(path)) }
            : new HttpResponseMessage(HttpStatusCode.NotFound));
    }
}

/// <summary>
/// Answers the browser's localStorage calls from a dictionary and hands every other call on.
/// </summary>
public class LocalStorageRuntime(Dictionary<string, string> storage, IJSRuntime other) : IJSInProcessRuntime
{
    /// <summary>
    /// While set, the asynchronous storage calls wait for it, as the browser's may.
    /// </summary>
    public Task? Held { get; set; }

    public TResult Invoke<TResult>(string identifier, params object?[]? args)
    {
        var key = (string)args![0]!;
        object? result = identifier switch
        {
            "localStorage.getItem" => storage.GetValueOrDefault(key),
            "localStorage.hasOwnProperty" => storage.ContainsKey(key),
            "localStorage.setItem" => storage[key] = (string)args[1]!,
            "localStorage.removeItem" => storage.Remove(key),
            _ => throw new NotSupportedException(identifier)
        };
        return result is TResult value ? value : default!;
    }

    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object?[]? args)
        => identifier.StartsWith("localStorage.") ? AnswerAsync<TValue>(identifier, args) : other.InvokeAsync<TValue>(identifier, args);

    private async ValueTask<TValue> AnswerAsync<TValue>(string identifier, object?[]? args)
    {
        await (Held ?? Task.CompletedTask);
        return Invoke<TValue>(identifier, args);
    }

    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object?[]? args)
        => InvokeAsync<TValue>(identifier, args);
}
