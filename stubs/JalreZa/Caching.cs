// Stand-in for the JalreZa framework (the maker's, not to be had here): the contract of a dial cache
// that outlives the application.
using JalreZa.Data;
using JalreZa.Tools;

namespace JalreZa.Caching;

public interface ISolidDialCache
{
    IDial GetDial(string code, Parameter[] parameters);

    Task<IDial> GetDialAsync(string code, Parameter[] parameters);

    Task SetDialAsync(string code, IDial dial, Parameter[] parameters);

    Task RemoveDialAsync(string code);

    Task SaveAsync();
}
