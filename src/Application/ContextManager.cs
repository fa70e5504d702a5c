/*
 * Holds the current principal in an instance field; SetUser replaces it and GetUser returns it,
 * null until set.
 */
using JalreZa.Application;
using JalreZa.Security;

namespace JalreZa.WasmClient.Application
{
    public class ContextManager : IContextManager
    {
        private IDefaultPrincipal? _principal;

        public IDefaultPrincipal? GetUser()
        {
            return _principal;
        }

        public void SetUser(IDefaultPrincipal? principal)
        {
            _principal = principal;
        }
    }
}
