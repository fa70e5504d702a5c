/*
 * Registers, in one extension method, the library's configuration, security, caching, UI handlers,
 * localization and logging services, together with the example's own outcome store and view model.
 * The configuration manager is built first and is also stored on the static ApplicationContext, so
 * static and injected callers share one instance. Most types are singletons. Where two service
 * types must resolve to one object, the second is registered with a factory that asks the
 * container for the first.
 */
using DevExpress.Blazor;
using DevExpress.Blazor.Localization;
using JalreZa.Application;
using JalreZa.Client.Components;
using JalreZa.Client.Interfaces;
using JalreZa.Serialization;
using JalreZa.WasmClient.Application;
using JalreZa.WasmClient.Components;
using JalreZa.WasmClient.Security.Authentication;
using JalreZa.WasmClient.Security.Authorization;
using JalreZa.WasmClient.Services;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using ConfigurationManager = JalreZa.WasmClient.Application.ConfigurationManager;
using IConfigurationManager = JalreZa.Application.IConfigurationManager;

namespace JalreZa.WasmClient.Example;

/// <summary>
/// Registers the library's services the way an application does.
/// </summary>
public static class ExampleServices
{
    /// <summary>
    /// The baseAddress becomes the HttpClient's base address; Program passes the host environment's
    /// base address.
    /// </summary>
    public static IServiceCollection AddExampleServices(this IServiceCollection services, IConfiguration configuration, string baseAddress)
    {
        var configurationManager = new ConfigurationManager(configuration);
        // This is set before the container exists, so code that reads ApplicationContext gets the
        // same manager that is injected.
        ApplicationContext.ConfigurationManager = configurationManager;
        services.AddSingleton<IConfigurationManager>(configurationManager);
        services.AddSingleton<IContextManager, ContextManager>();

        services.AddSingleton<CurrentUserService>();
        services.AddSingleton<CurrentUserAuthenticationStateProvider>();
        // The forwarding factory gives one provider under both types; a second AddSingleton with
        // an implementation type would create a separate instance with its own state.
        services.AddSingleton<AuthenticationStateProvider>(sp => sp.GetRequiredService<CurrentUserAuthenticationStateProvider>());
        services.AddAuthorizationCore();
        services.AddCascadingAuthenticationState();
        services.AddAvalancheAuthorization<ToolPolicyService>();

        services.AddLocalStorageDialCache();
        services.AddSingleton<ISerializationFormatter, DialSerializationFormatter>();
        services.AddSingleton<ToolPreloader>();

        services.AddSingleton(new AssemblyContainer(typeof(App).Assembly));
        services.AddSingleton<FormBaseContainer>();
        services.AddSingleton<DialogBoxHandler>();
        services.AddSingleton<MessageBoxHandler>();
        services.AddSingleton<ToastNotificationService>();
        // This uses the same forwarding, so the interface and the concrete type share one toast
        // service.
        services.AddSingleton<IToastNotificationService>(sp => sp.GetRequiredService<ToastNotificationService>());
        services.AddSingleton<ToastMessageHandler>();
        services.AddSingleton<BusyHandler>();
        services.AddSingleton<IBrowsingHistory, SimpleBrowsingHistory>();
        services.AddSingleton<IViewService, ViewService>();
        services.AddSingleton<IDxLocalizationService, LocalizationService>();
        // The selector matches the empty div with the id date-drop-down that Home renders.
        services.AddSingleton(sp => new DxDateEditLocalizer(sp.GetRequiredService<IJSRuntime>())
        {
            DropDownSelector = "#date-drop-down",
            FunctionIdentifier = "exampleDateCaptions"
        });
        // One client serves the whole application lifetime.
        services.AddSingleton(new HttpClient { BaseAddress = new Uri(baseAddress) });

        services.AddSingleton<ExceptionLogger>();
        // Registered as an ILoggerProvider, so every ILogger<T> that the logging factory creates
        // also writes through this provider.
        services.AddSingleton<ILoggerProvider, ExceptionLoggerProvider>();
        services.AddSingleton<IExceptionHandler, ExampleExceptionHandler>();

        // As a singleton, every Home instance reads the same values and subscribes to the same
        // Changed event.
        services.AddSingleton<ExampleOutcomes>();
        // Each resolution gets a new view model.
        services.AddTransient<NameViewModel>();
        return services;
    }
}
