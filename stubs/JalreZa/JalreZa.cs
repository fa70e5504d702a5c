// Stand-in for the JalreZa framework (the maker's, not to be had here): the parameter map and the
// application context.
using JalreZa.Application;

namespace JalreZa;

public class ParameterMap : Dictionary<string, object>
{
    public ParameterMap()
    {
    }

    public ParameterMap(IDictionary<string, object> parameters) : base(parameters)
    {
    }
}

/// <summary>
/// Set by the application at start.
/// </summary>
public static class ApplicationContext
{
    public static IConfigurationManager ConfigurationManager { get; set; }
}
