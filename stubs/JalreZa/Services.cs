// Stand-in for the JalreZa framework (the maker's, not to be had here): access to the application's
// services, set by the application at start.
namespace JalreZa.Services;

public static class ServiceProvider
{
    public static IServiceProvider Current { get; set; }

    public static T GetService<T>() => (T)Current?.GetService(typeof(T));
}
