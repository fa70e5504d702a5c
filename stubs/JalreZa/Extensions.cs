// Stand-in for the JalreZa framework (the maker's, not to be had here): the task extension that hands
// a fault to the registered exception handler.
using JalreZa.Client.Interfaces;
using JalreZa.Services;
using JalreZa.Threading;

namespace JalreZa.Extensions;

public static class TaskExtensions
{
    public static void HandleException(this Task task)
    {
        task.ContinueWith(t => ServiceProvider.GetService<IExceptionHandler>()?.HandleException(t.Exception!.InnerException),
            CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, Async.SynchronizationContextTaskScheduler);
    }
}
