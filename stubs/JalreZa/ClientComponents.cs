// Stand-in for the JalreZa client framework (the maker's, not to be had here): the busy state,
// messages, command manager and view criteria of JalreZa.Client.Components.
using System.ComponentModel;
using JalreZa.Client.Interfaces;

namespace JalreZa.Client.Components;

public class BusyHandler : INotifyPropertyChanged
{
    private bool _isBusy;

    public event PropertyChangedEventHandler PropertyChanged;

    public bool IsBusy
    {
        get => _isBusy;
        set
        {
            if (_isBusy == value)
                return;
            _isBusy = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsBusy)));
        }
    }
}

public enum MessageType
{
    None,
    Information,
    Warning,
    Error,
    Confirmation
}

public enum MessageResult
{
    None,
    Ok,
    Cancel,
    Yes,
    No,
    YesToAll,
    NoToAll
}

public enum MessageHandlerType
{
    ComponentEvent,
    Notification
}

/// <summary>
/// A message to show; whoever creates it may pass a callback that receives the answer.
/// </summary>
public class Message
{
    private readonly Func<MessageResult, Task> _resultCallback;

    public Message(string text, MessageType type, Func<MessageResult, Task> resultCallback = null)
    {
        Text = text;
        Type = type;
        _resultCallback = resultCallback;
    }

    public string Text { get; }
    public MessageType Type { get; }

    public Task InvokeAsyncMessageResult(MessageResult result)
        => _resultCallback?.Invoke(result) ?? Task.CompletedTask;
}

public interface IMessageHandler
{
    string Code { get; }
    string Name { get; }
    MessageHandlerType Type { get; }

    MessageResult ShowMessage(Message message);

    Task<MessageResult> ShowMessageAsync(Message message);
}

/// <summary>
/// Tells the commands' users that their CanExecute may have changed.
/// </summary>
public class CommandManager : IRequerySuggested
{
    public event EventHandler RequerySuggested;

    public void InvalidateRequerySuggested() => RequerySuggested?.Invoke(this, EventArgs.Empty);
}

/// <summary>
/// A view request of the form "Code?Name=Value&amp;…"; the values are unescaped.
/// </summary>
public class ViewCriteria
{
    public ViewCriteria(string criteria)
    {
        var parts = criteria.Split('?', 2);
        Code = parts[0];
        Parameters = new ParameterMap();
        if (parts.Length == 2)
        {
            foreach (var pair in parts[1].Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var nameValue = pair.Split('=', 2);
                Parameters[Uri.UnescapeDataString(nameValue[0])] = nameValue.Length == 2 ? Uri.UnescapeDataString(nameValue[1]) : string.Empty;
            }
        }
    }

    public string Code { get; }
    public ParameterMap Parameters { get; }
}
