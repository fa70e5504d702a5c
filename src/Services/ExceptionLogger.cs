/*
 * Logger that passes the exceptions attached to Warning, Error or Critical entries to
 * IExceptionHandler. It ignores all other levels and the message text, and returns null from
 * BeginScope.
 */
using Microsoft.Extensions.Logging;

namespace JalreZa.WasmClient.Services;

using Client.Interfaces;

public sealed class ExceptionLogger : ILogger
{
    private IExceptionHandler _exceptionHandler;

    public ExceptionLogger(IExceptionHandler exceptionHandler)
    {
        _exceptionHandler = exceptionHandler;
    }

    public IDisposable BeginScope<TState>(TState state) => null;

    public bool IsEnabled(LogLevel logLevel) => logLevel switch
    {
        LogLevel.Warning or LogLevel.Error or LogLevel.Critical => true,
        _ => false
    };

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
    {
        // Entries without an exception are dropped, even at Error level.
        if (IsEnabled(logLevel) && exception is not null) {
            _exceptionHandler.HandleException(exception, null);
        }
    }
}
