// Stand-in for the JalreZa framework (the maker's, not to be had here): the principal and the
// per-property write permission.
using System.Security.Principal;

namespace JalreZa.Security;

public interface IDefaultPrincipal : IPrincipal
{
}

public interface IAuthorizeReadWrite
{
    bool CanWriteProperty(string propertyName);
}
