/*
 * Builds one test page that runs the library feature by feature: each section is a heading
 * followed by buttons and labelled output spans with fixed ids. The private Section, Output and
 * Button helpers each wrap their markup in a region, so a caller only has to pick a distinct outer
 * sequence number for each block. The dirty flag of _document drives the Save command, which the
 * toolbar, a CommandContainer and the Edit handler share. Form and dialog results go to the shared
 * ExampleOutcomes, whose Changed event re-renders the page from OnInitialized until Dispose.
 */
using System.Linq.Expressions;
using DevExpress.Blazor.Localization;
using JalreZa.Application;
using JalreZa.Client.Components;
using JalreZa.Client.Interfaces;
using JalreZa.WasmClient.Components;
using JalreZa.WasmClient.Components.Forms;
using JalreZa.WasmClient.Security.Authentication;
using JalreZa.WasmClient.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace JalreZa.WasmClient.Example.Pages;

/// <summary>
/// Runs each feature of the library as an application would.
/// </summary>
[Route("/")]
public class Home : ComponentBase, IDisposable
{
    /// <summary>
    /// This belongs to this page and goes to the toolbar items; Edit and SaveAsync invalidate it
    /// after each change of the dirty flag.
    /// </summary>
    private readonly CommandManager _commandManager = new();
    private readonly ExampleDocument _document = new();
    private readonly ExamplePerson _person = new();
    /// <summary>
    /// Field initializers cannot refer to instance methods, so both commands are built in
    /// OnInitialized.
    /// </summary>
    private ExampleCommand _editCommand;
    private ExampleAsyncCommand _saveCommand;
    private bool _fail;

    [Inject] private IViewService ViewService { get; set; }
    [Inject] private MessageBoxHandler MessageBoxHandler { get; set; }
    [Inject] private ToastMessageHandler ToastMessageHandler { get; set; }
    [Inject] private CurrentUserService CurrentUserService { get; set; }
    [Inject] private IContextManager ContextManager { get; set; }
    [Inject] private NavigationManager Navigation { get; set; }
    [Inject] private DxDateEditLocalizer DateEditLocalizer { get; set; }
    [Inject] private IDxLocalizationService Localization { get; set; }
    [Inject] private ILogger<Home> Logger { get; set; }
    [Inject] private ExampleOutcomes Outcomes { get; set; }

    protected override void OnInitialized()
    {
        Outcomes.Changed += OnOutcomesChanged;
        _editCommand = new ExampleCommand("Edit", Edit);
        // The guard reads the dirty flag, which starts false, so Save is disabled until Edit runs.
        _saveCommand = new ExampleAsyncCommand("Save", SaveAsync, () => _document.IsDirty);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MainToolbarItems>(0);
        builder.AddAttribute(1, nameof(MainToolbarItems.CommandManager), _commandManager);
        builder.AddAttribute(2, nameof(MainToolbarItems.ChildContent), (RenderFragment)(toolbar =>
        {
            toolbar.AddContent(0, ToolbarCommandItem.Render(this, _editCommand));
            toolbar.AddContent(1, ToolbarCommandItem.RenderSave(this, _saveCommand, _document));
        }));
        builder.CloseComponent();

        var user = CurrentUserService.CurrentUser.Identity;
        Section(builder, 10, "User");
        Output(builder, 11, "user", "Signed in", user.IsAuthenticated ? user.Name : "nobody");
        // The context manager's user is kept apart from CurrentUserService; SignIn and SignOut
        // update both, and a null user shows as "nobody".
        Output(builder, 12, "context-user", "Context user", ContextManager.GetUser()?.Identity.Name ?? "nobody");
        // With no policy or roles given, AuthorizeView shows Authorized to any authenticated user;
        // both fragments write the same span id, so the element exists in either state.
        builder.OpenComponent<AuthorizeView>(13);
        builder.AddAttribute(14, nameof(AuthorizeView.Authorized), (RenderFragment<AuthenticationState>)(state => b => Output(b, 0, "authorized", "Authorized content", "shown")));
        builder.AddAttribute(15, nameof(AuthorizeView.NotAuthorized), (RenderFragment<AuthenticationState>)(state => b => Output(b, 0, "authorized", "Authorized content", "hidden")));
        builder.CloseComponent();
        Button(builder, 16, "sign-in", "Sign in", SignIn);
        Button(builder, 17, "sign-out", "Sign out", SignOut);

        Section(builder, 20, "Dialog");
        Button(builder, 21, "open-form", "Open the form", OpenFormAsync);
        Output(builder, 22, "form-result", "Form result", Outcomes["form"]);

        Section(builder, 30, "Messages");
        Button(builder, 31, "show-information", "Show information", () => MessageBoxHandler.ShowMessage(new Message("Here is some information.", MessageType.Information)));
        Button(builder, 32, "show-two", "Show two messages", ShowTwoMessages);
        Button(builder, 33, "ask", "Ask", AskAsync);
        Output(builder, 34, "answer", "Answer", Outcomes["answer"]);
        Button(builder, 35, "show-toast", "Show a toast", () => ToastMessageHandler.ShowMessage(new Message("A warning toast.", MessageType.Warning)));

        Section(builder, 40, "Navigation");
        Button(builder, 41, "open-secret", "Open the protected page", () => ViewService.ShowView(new ViewCriteria("WebBrowser?Url=" + Navigation.ToAbsoluteUri("secret"))));
        builder.OpenElement(42, "a");
        builder.AddAttribute(43, "id", "secret-link");
        builder.AddAttribute(44, "href", "secret");
        builder.AddContent(45, "Link to the protected page");
        builder.CloseElement();
        // The space makes the host part of the address invalid; the span shows the bool that
        // CanShowView returns, as True or False.
        Output(builder, 46, "can-show-malformed", "Can show a malformed address", ViewService.CanShowView(new ViewCriteria("WebBrowser?Url=http://bad host/")).ToString());

        Section(builder, 50, "Commands");
        builder.OpenComponent<CommandContainer>(51);
        builder.AddAttribute(52, nameof(CommandContainer.Command), (System.Windows.Input.ICommand)_saveCommand);
        builder.AddAttribute(53, nameof(CommandContainer.ChildContent), (RenderFragment)(b =>
        {
            b.OpenElement(0, "button");
            b.AddAttribute(1, "id", "container-save");
            b.AddAttribute(2, "type", "button");
            // Disabled is computed at render time, and Blazor re-renders after each click handler,
            // so Edit and SaveAsync both refresh it.
            b.AddAttribute(3, "disabled", !_saveCommand.CanExecute(null));
            // This calls SaveAsync directly rather than through the command, so the disabled
            // attribute is its only guard.
            b.AddAttribute(4, "onclick", EventCallback.Factory.Create(this, SaveAsync));
            b.AddContent(5, "Save (in a CommandContainer)");
            b.CloseElement();
        }));
        builder.CloseComponent();

        Section(builder, 60, "Dial");
        builder.OpenElement(61, "p");
        builder.AddContent(62, "Colour 2 is ");
        builder.OpenComponent<DialText>(63);
        builder.AddAttribute(64, nameof(DialText.DialCode), "Colors");
        builder.AddAttribute(65, nameof(DialText.Value), "2");
        builder.CloseComponent();
        builder.CloseElement();

        Section(builder, 70, "Validation");
        builder.OpenComponent<EditForm>(71);
        builder.AddAttribute(72, nameof(EditForm.Model), _person);
        builder.AddAttribute(73, nameof(EditForm.ChildContent), (RenderFragment<EditContext>)(context => b =>
        {
            // One expression serves both ValueExpression and For, so the input and the message
            // refer to the same field, _person.Name.
            Expression<Func<string>> name = () => _person.Name;
            b.OpenComponent<NotifyDataErrorInfoValidator>(0);
            b.CloseComponent();
            b.OpenComponent<InputText>(1);
            b.AddAttribute(2, "id", "person-name");
            b.AddAttribute(3, nameof(InputText.Value), _person.Name);
            // Setting Name raises ErrorsChanged, so the message updates as the user types.
            b.AddAttribute(4, nameof(InputText.ValueChanged), EventCallback.Factory.Create<string>(this, value => _person.Name = value));
            b.AddAttribute(5, nameof(InputText.ValueExpression), name);
            b.CloseComponent();
            b.OpenComponent<ValidationMessage<string>>(6);
            b.AddAttribute(7, nameof(ValidationMessage<string>.For), name);
            b.CloseComponent();
        }));
        builder.CloseComponent();

        Section(builder, 80, "Date editor");
        // The empty div below carries the id that the localizer's DropDownSelector names.
        Button(builder, 81, "open-date", "Open the date editor's drop-down", () => DateEditLocalizer.DropDownVisibleChanged(true));
        builder.OpenElement(82, "div");
        builder.AddAttribute(83, "id", "date-drop-down");
        builder.CloseElement();
        Output(builder, 84, "localized", "Localized DateEdit_Today", Localization.GetString("DateEdit_Today"));
        Output(builder, 85, "unlocalized", "Localized Grid_Unknown", Localization.GetString("Grid_Unknown"));

        Section(builder, 90, "Errors");
        builder.OpenComponent<FaultyControl>(91);
        // Once _fail is true, FaultyControl throws while rendering; no code sets it back to false.
        builder.AddAttribute(92, nameof(FaultyControl.Fail), _fail);
        builder.CloseComponent();
        Button(builder, 93, "break", "Break the control's rendering", () => _fail = true);
        // The exception goes with the warning, so the registered ExceptionLoggerProvider receives
        // it.
        Button(builder, 94, "log-warning", "Log a warning", () => Logger.LogWarning(new InvalidOperationException("A logged failure."), "Logged"));
    }

    /// <summary>
    /// The flag is set first; then the command's listeners and the command manager's requery
    /// listeners both read the new CanExecute.
    /// </summary>
    private void Edit()
    {
        _document.IsDirty = true;
        _saveCommand.RaiseCanExecuteChanged();
        _commandManager.InvalidateRequerySuggested();
    }

    /// <summary>
    /// IsBusy is true during the 300 ms wait; the dirty flag is cleared only after the wait, and
    /// the notifications then disable Save again.
    /// </summary>
    private async Task SaveAsync()
    {
        _document.IsBusy = true;
        await Task.Delay(300);
        _document.IsBusy = false;
        _document.IsDirty = false;
        _saveCommand.RaiseCanExecuteChanged();
        _commandManager.InvalidateRequerySuggested();
    }

    /// <summary>
    /// The two stores are independent, so both must be set.
    /// </summary>
    private void SignIn()
    {
        var user = new ExampleUser("alice");
        CurrentUserService.CurrentUser = user;
        ContextManager.SetUser(user);
    }

    private void SignOut()
    {
        CurrentUserService.SetUnauthenticated();
        ContextManager.SetUser(null);
    }

    /// <summary>
    /// The result is written to Outcomes rather than to a field, and its Changed event re-renders
    /// the page; a null result is stored as "(nothing)".
    /// </summary>
    private async Task OpenFormAsync()
        => Outcomes["form"] = await ViewService.ShowView<string>(new ViewCriteria(nameof(NameForm))) ?? "(nothing)";

    private void ShowTwoMessages()
    {
        MessageBoxHandler.ShowMessage(new Message("The first message.", MessageType.Warning));
        MessageBoxHandler.ShowMessage(new Message("The second message.", MessageType.Error));
    }

    private async Task AskAsync()
        => Outcomes["answer"] = (await MessageBoxHandler.ShowMessageAsync(new Message("Do you agree?", MessageType.Confirmation))).ToString();

    /// <summary>
    /// InvokeAsync runs StateHasChanged through the component's dispatcher, because any caller of
    /// the Outcomes indexer can raise Changed.
    /// </summary>
    private void OnOutcomesChanged() => InvokeAsync(StateHasChanged);

    /// <summary>
    /// A region starts its own sequence scope, so the inner 0 and 1 never clash with the caller's
    /// numbers or with other helper calls.
    /// </summary>
    private static void Section(RenderTreeBuilder builder, int sequence, string title)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "h2");
        builder.AddContent(1, title);
        builder.CloseElement();
        builder.CloseRegion();
    }

    private static void Output(RenderTreeBuilder builder, int sequence, string id, string label, string value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "p");
        builder.AddContent(1, label + ": ");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "id", id);
        builder.AddContent(4, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void Button(RenderTreeBuilder builder, int sequence, string id, string text, Func<Task> onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "id", id);
        builder.AddAttribute(2, "type", "button");
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create(this, onClick));
        builder.AddContent(4, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// This wraps a synchronous handler as one that returns a completed task, so both overloads end
    /// in the same markup.
    /// </summary>
    private void Button(RenderTreeBuilder builder, int sequence, string id, string text, Action onClick)
        => Button(builder, sequence, id, text, () => { onClick(); return Task.CompletedTask; });

    /// <summary>
    /// Outcomes is a singleton, so without this the discarded page would stay subscribed and keep
    /// being asked to render.
    /// </summary>
    public void Dispose() => Outcomes.Changed -= OnOutcomesChanged;
}
