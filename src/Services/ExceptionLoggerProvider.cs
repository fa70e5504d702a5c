/*
 * Returns one shared ExceptionLogger for every category name, so all categories feed the same
 * exception handler. Dispose releases nothing.
 */
using Microsoft.Extensions.Logging;

namespace JalreZa.WasmClient.Services;

public sealed class ExceptionLoggerProvider : ILoggerProvider
{
    private ExceptionLogger _exceptionLogger;

    public ExceptionLoggerProvider(ExceptionLogger exceptionLogger)
    {
        _exceptionLogger = exceptionLogger;
    }

    public ILogger CreateLogger(string categoryName) => _exceptionLogger;

    public void Dispose() { }
}
