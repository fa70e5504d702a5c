// Stand-in for the JalreZa framework (the maker's, not to be had here): the task scheduler that runs
// continuations on the current synchronization context (the renderer's) where there is one.
namespace JalreZa.Threading;

public static class Async
{
    public static TaskScheduler SynchronizationContextTaskScheduler
        => SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;
}
