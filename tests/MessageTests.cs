/*
 * Drives the message box and toast handlers through a MessageBox or DxToastProvider rendered into
 * the same ExampleContext. Messages are sent inside InvokeAsync so they run on the renderer's
 * context. The test then inspects the markup and clicks buttons to supply the answers. The last
 * test shows that, before any box is rendered, messages come back as None.
 */
using Bunit;
using DevExpress.Blazor;
using JalreZa.Client.Components;
using JalreZa.WasmClient.Components;

namespace JalreZa.WasmClient.Tests;

public class MessageTests
{
    [Fact]
    public async Task A_confirmation_shows_yes_no_and_cancel_and_hands_back_the_answer()
    {
        using var context = new ExampleContext();
        var box = context.Render<MessageBox>();
        var handler = context.Get<MessageBoxHandler>();

        Task<MessageResult> answer = null;
        // The task is captured inside InvokeAsync and awaited only after a button click completes
        // it.
        await box.InvokeAsync(() => { answer = handler.ShowMessageAsync(new Message("Proceed?", MessageType.Confirmation)); });

        Assert.Equal("Proceed?", box.Find(".dxbl-popup-body").TextContent);
        Assert.Equal(new[] { "Yes", "No", "Cancel" }, box.FindAll("button").Select(i => i.TextContent));
        // The second button, at index 1, is No.
        box.FindAll("button")[1].Click();
        Assert.Equal(MessageResult.No, await answer);
        // Answering closes the popup.
        Assert.Empty(box.FindAll(".dxbl-popup"));
    }

    [Fact]
    public void A_second_message_waits_until_the_first_is_answered()
    {
        using var context = new ExampleContext();
        var box = context.Render<MessageBox>();
        var handler = context.Get<MessageBoxHandler>();
        var answers = new List<MessageResult>();
        // A queued confirmation can hand back its answer only through this callback, because
        // ShowMessage returns None for it.
        var confirmation = new Message("Sure?", MessageType.Confirmation, result => { answers.Add(result); return Task.CompletedTask; });

        box.InvokeAsync(() =>
        {
            // The warning returns Ok at once, while the confirmation queued behind it returns
            // None.
            Assert.Equal(MessageResult.Ok, handler.ShowMessage(new Message("First", MessageType.Warning)));
            Assert.Equal(MessageResult.None, handler.ShowMessage(confirmation));
        });

        Assert.Equal("First", box.Find(".dxbl-popup-body").TextContent);
        Assert.Equal(new[] { "OK" }, box.FindAll("button").Select(i => i.TextContent));
        box.Find("button").Click();
        // Closing the first message brings up the queued confirmation.
        Assert.Equal("Sure?", box.Find(".dxbl-popup-body").TextContent);
        box.FindAll("button")[0].Click();
        Assert.Equal(new[] { MessageResult.Yes }, answers);
    }

    [Fact]
    public async Task Messages_of_no_known_type_or_with_no_box_and_answers_to_another_message_are_refused()
    {
        using var context = new ExampleContext();
        var handler = context.Get<MessageBoxHandler>();
        // With no MessageBox rendered, both the synchronous and the asynchronous call return None.
        Assert.Equal(MessageResult.None, handler.ShowMessage(new Message("No box", MessageType.Error)));
        Assert.Equal(MessageResult.None, await handler.ShowMessageAsync(new Message("No box?", MessageType.Confirmation)));
        var box = context.Render<MessageBox>();

        // MessageType.None is refused even when a box exists, and nothing is shown.
        Assert.Equal(MessageResult.None, handler.ShowMessage(new Message("None", MessageType.None)));
        Assert.Equal(MessageResult.None, await handler.ShowMessageAsync(new Message("None", MessageType.None)));
        Assert.Empty(box.FindAll(".dxbl-popup"));

        await box.InvokeAsync(() => handler.ShowMessage(new Message("Shown", MessageType.Error)));
        Assert.Equal("Shown", box.Find(".dxbl-popup-body").TextContent);
        // Only the message on screen can be answered, so answering a different message throws.
        Assert.Throws<InvalidOperationException>(() => handler.SetMessageResult(new Message("Other", MessageType.Error), MessageResult.Ok));
    }

    [Fact]
    public void A_toast_shows_the_message_styled_by_its_type()
    {
        using var context = new ExampleContext();
        var toasts = context.Render<DxToastProvider>();
        var handler = context.Get<ToastMessageHandler>();

        toasts.InvokeAsync(() =>
        {
            // A toast returns None, since there is no answer to wait for.
            Assert.Equal(MessageResult.None, handler.ShowMessage(new Message("Failed", MessageType.Error)));
            handler.ShowMessage(new Message("Careful", MessageType.Warning));
            handler.ShowMessage(new Message("Done", MessageType.Information));
        });

        // The last CSS class of each toast reflects its type: danger for Error, warning for
        // Warning and info for Information.
        Assert.Equal(new[] { "alert-danger:Failed", "alert-warning:Careful", "alert-info:Done" },
            toasts.FindAll(".dxbl-toast").Select(i => i.ClassList.Last() + ":" + i.TextContent));
    }
}
