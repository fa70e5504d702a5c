using JalreZa.Client.Components;
using JalreZa.Client.Interfaces;
using JalreZa.WasmClient.Components;

namespace JalreZa.WasmClient.Example;

/// <summary>
/// The application's exception handler: it shows the exception's message as an error message.
/// </summary>
public class ExampleExceptionHandler(MessageBoxHandler messageBoxHandler) : IExceptionHandler
{
    public void HandleException(Exception exception, object context = null)
        => messageBoxHandler.ShowMessage(new Message(exception.Message, MessageType.Error));
}
