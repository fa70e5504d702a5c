// Stand-in for the JalreZa framework (the maker's, not to be had here): the application state query
// of its application server. The answer comes from server/version.txt, which the application
// serves (see README).
using JalreZa.Services;

namespace JalreZa.Library.Monitor;

public static class ApplicationStateCommand
{
    /// <summary>
    /// The version that the server reports as deployed.
    /// </summary>
    public static async Task<string> ExecuteAsync()
        => (await ServiceProvider.GetService<HttpClient>().GetStringAsync("server/version.txt")).Trim();
}
