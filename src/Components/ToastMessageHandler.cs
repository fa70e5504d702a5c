/*
 * Shows a message as a DevExpress toast. Errors use the danger style, warnings use the warning
 * style, and every other type falls back to the info style.
 */
using JalreZa.Client.Components;
using DevExpress.Blazor;

namespace JalreZa.WasmClient.Components;

public class ToastMessageHandler(IToastNotificationService toastService) : IMessageHandler
{

	public string Code => "ToastMessageHandler";

	public string Name => "ToastMessageHandler";

	public MessageHandlerType Type => MessageHandlerType.Notification;

	public MessageResult ShowMessage(Message message)
	{
		var renderStyle = ToastRenderStyle.Info;
		switch (message.Type)
		{
			case MessageType.Error: renderStyle = ToastRenderStyle.Danger; break;
			case MessageType.Warning: renderStyle = ToastRenderStyle.Warning; break;
		}
		toastService.ShowToast(new ToastOptions()
		{
			RenderStyle = renderStyle,
			Text = message.Text
		});
		// A toast asks the user nothing, so the result is always None.
		return MessageResult.None;
	}

	/// <summary>
	/// The async form wraps the synchronous call in an already completed task.
	/// </summary>
	public Task<MessageResult> ShowMessageAsync(Message message) => Task.FromResult(ShowMessage(message));
}
