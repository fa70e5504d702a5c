/*
 * Shows, one at a time, the messages announced by the injected MessageBoxHandler's ShowingMessage
 * event, and reports the button the user chooses, or Cancel when the popup is closed otherwise,
 * back to the handler.
 */
using JalreZa.Client.Components;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;

namespace JalreZa.WasmClient.Components
{
    public class MessageBoxBase : ComponentBase, IDisposable
    {
        protected Message? Message { get; private set; }
        protected bool IsVisible { get; private set; }

        [Inject]
        private MessageBoxHandler MessageBoxHandler { get; set; }


        protected override void OnInitialized()
        {
            base.OnInitialized();

            MessageBoxHandler.ShowingMessage += MessageBoxHandler_ShowingMessage;
        }

        private void MessageBoxHandler_ShowingMessage(Message message)
        {
            Message = message;
            IsVisible = true;
            StateHasChanged();
        }

        /// <summary>
        /// After a button has set the result, Message is already null, so a close that follows it
        /// reports nothing further.
        /// </summary>
        protected void OnPopupClosed(PopupClosedEventArgs e)
        {
            if (Message != null)
                SetMessageResult(MessageResult.Cancel);
        }

        protected void OnResultButtonClick(MessageResult messageResult)
        {
            SetMessageResult(messageResult);
        }

        /// <summary>
        /// For example, a Confirmation shows Cancel, Yes and No; any other type, including None
        /// when no message is set, shows only Ok.
        /// </summary>
        protected bool IsResultButtonVisible(MessageResult messageResult)
        {
            var messageType = Message?.Type ?? MessageType.None;

            switch (messageResult)
            {
                case MessageResult.Ok:
                    return messageType != MessageType.Confirmation;
                case MessageResult.Cancel:
                case MessageResult.Yes:
                case MessageResult.No:
                    return messageType == MessageType.Confirmation;
                default:
                    return false;
            }
        }

        /// <summary>
        /// State is cleared before the handler is called because the handler may raise
        /// ShowingMessage synchronously for the next queued message, which sets Message and
        /// IsVisible again; clearing afterwards would hide that next message.
        /// </summary>
        protected void SetMessageResult(MessageResult messageResult)
        {
            var message = Message;
            Message = null;
            IsVisible = false;

            MessageBoxHandler.SetMessageResult(message, messageResult);

            StateHasChanged();
        }

        public void Dispose()
        {
            MessageBoxHandler.ShowingMessage -= MessageBoxHandler_ShowingMessage;
        }
    }
}
