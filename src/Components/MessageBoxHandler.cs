/*
 * Queues messages for a message box component that subscribes to ShowingMessage; the head of the
 * queue is the message on screen. A message is announced at once only when the queue was empty,
 * otherwise when SetMessageResult dequeues the one ahead of it. Confirmations sent through
 * ShowConfirmationAsync or ShowMessageAsync get a task completed with the user's answer, while a
 * Confirmation sent through ShowMessage returns None at once and its answer goes to the message's
 * InvokeAsyncMessageResult.
 */
using JalreZa.Client.Components;

namespace JalreZa.WasmClient.Components
{
    public sealed class MessageBoxHandler : IMessageHandler
    {
        public string Code
        {
            get { return nameof(MessageBoxHandler); }
        }

        public string Name
        {
            get { return nameof(MessageBoxHandler); }
        }

        public MessageHandlerType Type
        {
            get { return MessageHandlerType.ComponentEvent; }
        }

        /// <summary>
        /// The lock on the queue serializes enqueue, dequeue and the empty check across callers.
        /// </summary>
        private Queue<MessageItem> _messageItems = new Queue<MessageItem>();

        public event Action<Message>? ShowingMessage;

        public void SetMessageResult(Message message, MessageResult result)
        {
            MessageItem? messageItem = null;
            MessageItem? nextMessageItem = null;
            lock (_messageItems)
            {
                // The answered message must be the head of the queue; Dequeue throws on an empty
                // queue, and a different message throws below, after it has already been dequeued.
                messageItem = _messageItems.Dequeue();
                _messageItems.TryPeek(out nextMessageItem);
            }

            if (message != messageItem.Message)
                throw new InvalidOperationException();

            if (messageItem.ResultSetter != null)
                messageItem.ResultSetter.SetResult(result);
            else if (messageItem.Message.Type == MessageType.Confirmation)
                messageItem.Message.InvokeAsyncMessageResult(result);

            // The next message is announced only after this one's result has been delivered.
            if (nextMessageItem != null)
                ShowingMessage.Invoke(nextMessageItem.Message);
        }

        public MessageResult ShowMessage(Message message)
        {
            switch (message.Type)
            {
                case MessageType.Information:
                case MessageType.Warning:
                case MessageType.Error:
                case MessageType.Confirmation:
                    break;
                default:
                    return MessageResult.None;
            }

            return ShowMessageCore(message);
        }

        public Task<MessageResult> ShowMessageAsync(Message message)
        {
            switch (message.Type)
            {
                case MessageType.Information:
                case MessageType.Warning:
                case MessageType.Error:
                    return Task.FromResult(ShowMessageCore(message));
                case MessageType.Confirmation:
                    return ShowConfirmationAsync(message);
                default:
                    return Task.FromResult(MessageResult.None);
            }
        }

        private MessageResult ShowMessageCore(Message message)
        {
            // With no message box to show it, a queued message could never be answered and would
            // hold back every later one, so it is not queued.
            if (ShowingMessage == null)
                return MessageResult.None;

            // True only for the first message queued into an empty queue; later ones wait for
            // SetMessageResult to announce them.
            bool showAtOnce = false;
            lock (_messageItems)
            {
                showAtOnce = _messageItems.Count == 0;
                _messageItems.Enqueue(new MessageItem(message, null));
            }

            if (showAtOnce)
                ShowingMessage.Invoke(message);

            // Non-confirmations return Ok without waiting for the user; a Confirmation returns
            // None because its answer arrives later.
            if (message.Type == MessageType.Confirmation)
                return MessageResult.None;

            return MessageResult.Ok;
        }

        public Task<MessageResult> ShowConfirmationAsync(Message message)
        {
            if (ShowingMessage == null)
                return Task.FromResult(MessageResult.None);

            bool showAtOnce = false;

            var resultSetter = new TaskCompletionSource<MessageResult>();

            lock (_messageItems)
            {
                showAtOnce = _messageItems.Count == 0;
                _messageItems.Enqueue(new MessageItem(message, resultSetter));
            }

            if (showAtOnce)
                ShowingMessage.Invoke(message);

            // Completes when SetMessageResult is called for this message; a message that is never
            // answered leaves the task pending.
            return resultSetter.Task;
        }

        /// <summary>
        /// ResultSetter is null for messages queued by ShowMessageCore.
        /// </summary>
        private record MessageItem(Message Message, TaskCompletionSource<MessageResult>? ResultSetter);
    }
}
