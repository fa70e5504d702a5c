// Stand-in for the JalreZa client framework (the maker's, not to be had here): the interfaces of
// JalreZa.Client.Interfaces that the library implements or calls.
using System.Windows.Input;
using JalreZa.Client.Components;

namespace JalreZa.Client.Interfaces;

public interface IViewService
{
    Task ShowView(ViewCriteria criteria);

    Task<T> ShowView<T>(ViewCriteria criteria);

    bool CanShowView(ViewCriteria criteria);

    Task HideView();

    void SetResult(object result);
}

public interface IExceptionHandler
{
    void HandleException(Exception exception, object context = null);
}

public interface IRequerySuggested
{
    event EventHandler RequerySuggested;
}

public interface IUICommand : ICommand
{
    string Name { get; }
}

public interface IAsyncCommand : ICommand
{
    Task ExecuteAsync(object parameter);
}

public interface IViewModel
{
    bool IsBusy { get; }
}
