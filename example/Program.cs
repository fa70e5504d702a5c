using JalreZa.WasmClient.Components;
using JalreZa.WasmClient.Example;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.Services.AddExampleServices(builder.Configuration, builder.HostEnvironment.BaseAddress);

var host = builder.Build();
JalreZa.Services.ServiceProvider.Current = host.Services;
// Created now, so that it listens for the user signing in.
host.Services.GetRequiredService<ToolPreloader>();
await host.RunAsync();
