// Stand-in for the JalreZa framework (the maker's, not to be had here): the settings and user context
// contracts.
using JalreZa.Security;

namespace JalreZa.Application;

public interface IConfigurationManager
{
    T GetValue<T>(string name);

    T GetValue<T>(string name, T defaultValue);

    void SetValue<T>(string name, T value);
}

public interface IContextManager
{
    IDefaultPrincipal GetUser();

    void SetUser(IDefaultPrincipal principal);
}
