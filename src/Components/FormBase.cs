/*
 * Base for forms shown inside a dialog box. Derived forms set the header text, button captions,
 * icons and flags through protected setters, and each real change goes to the matching Changed
 * callback, which the dialog box supplies so it can mirror the change. The box reads Result after
 * the accept handler returns true, and either handler can return false to keep the dialog open.
 */
using System.Threading.Tasks;
using JalreZa.Client.Components;
using JalreZa.WasmClient.Properties;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace JalreZa.WasmClient.Components;

public abstract class FormBase : ComponentBase
    {
    /// <summary>
    /// These defaults equal the dialog box's own defaults, so a form that never changes a value
    /// sends no callback and the box keeps showing the same thing.
    /// </summary>
    private string _acceptButtonIconCssClass = "fa-solid fa-check me-1";
    private string _acceptButtonText = Resources.DialogBox_AcceptButton;
    private string _cancelButtonIconCssClass = "fa-solid fa-xmark me-1";
    private string _cancelButtonText = Resources.DialogBox_CancelButton;
    private bool _isAcceptButtonEnabled = true;
    private bool _isAcceptButtonVisible = true;
    private bool _isCancelButtonVisible = true;
    private string _text = string.Empty;

    [Inject]
    protected BusyHandler BusyHandler { get; private set; }

    [Inject]
    protected IExceptionHandler ExceptionHandler { get; private set; }

    public string AcceptButtonIconCssClass
        {
        get { return _acceptButtonIconCssClass; }
        protected set { SetProperty(ref _acceptButtonIconCssClass, value, AcceptButtonIconCssClassChanged); }
        }

    [Parameter]
    public EventCallback<string> AcceptButtonIconCssClassChanged { get; set; }

    public string AcceptButtonText
        {
        get { return _acceptButtonText; }
        protected set { SetProperty(ref _acceptButtonText, value, AcceptButtonTextChanged); }
        }

    [Parameter]
    public EventCallback<string> AcceptButtonTextChanged { get; set; }

    public string CancelButtonIconCssClass
        {
        get { return _cancelButtonIconCssClass; }
        protected set { SetProperty(ref _cancelButtonIconCssClass, value, CancelButtonIconCssClassChanged); }
        }

    [Parameter]
    public EventCallback<string> CancelButtonIconCssClassChanged { get; set; }

    public string CancelButtonText
        {
        get { return _cancelButtonText; }
        protected set { SetProperty(ref _cancelButtonText, value, CancelButtonTextChanged); }
        }

    [Parameter]
    public EventCallback<string> CancelButtonTextChanged { get; set; }

    public bool IsAcceptButtonEnabled
        {
        get { return _isAcceptButtonEnabled; }
        protected set { SetProperty(ref _isAcceptButtonEnabled, value, IsAcceptButtonEnabledChanged); }
        }

    [Parameter]
    public EventCallback<bool> IsAcceptButtonEnabledChanged { get; set; }

    public bool IsAcceptButtonVisible
        {
        get { return _isAcceptButtonVisible; }
        protected set { SetProperty(ref _isAcceptButtonVisible, value, IsAcceptButtonVisibleChanged); }
        }

    [Parameter]
    public EventCallback<bool> IsAcceptButtonVisibleChanged { get; set; }

    public bool IsCancelButtonVisible
        {
        get { return _isCancelButtonVisible; }
        protected set { SetProperty(ref _isCancelButtonVisible, value, IsCancelButtonVisibleChanged); }
        }

    [Parameter]
    public EventCallback<bool> IsCancelButtonVisibleChanged { get; set; }

    /// <summary>
    /// The box reads this only after accept; cancel and close always give null.
    /// </summary>
    public object Result { get; protected set; }

    public string Text
        {
        get { return _text; }
        protected set { SetProperty(ref _text, value, TextChanged); }
        }

    [Parameter]
    public EventCallback<string> TextChanged { get; set; }

    /// <summary>
    /// By default accept closes the dialog. An override can validate or save and return false to
    /// keep it open.
    /// </summary>
    public virtual Task<bool> OnAcceptButtonClickAsync()
        {
        return Task.FromResult(true);
        }

    public virtual Task<bool> OnCancelButtonClickAsync()
        {
        return Task.FromResult(true);
        }

    protected void SetProperty<P>(ref P field, P value, EventCallback<P> eventCallback)
        {
        // Values are compared with Equals, so setting the current value again raises nothing. An
        // unsupplied callback is a default EventCallback, and invoking it does nothing.
        if (!Equals(field, value))
            {
            field = value;
            // The field is already updated when the callback runs. The callback's task is not
            // awaited but handed to HandleException.
            eventCallback.InvokeAsync(value).HandleException();
            }
        }
    }
