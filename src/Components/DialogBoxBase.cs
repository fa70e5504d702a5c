/*
 * Hosts one dialog at a time for DialogBoxHandler. A show request fills in the component type and
 * parameters and makes the box visible. The handler's hide event for the same id empties the box
 * and restores the default header and buttons. When the hosted component derives from FormBase,
 * the box hands it callbacks so the form can change the header and buttons while shown. Accept,
 * cancel and popup close each pass a result to the handler, which completes the waiting task and
 * then raises the hide event.
 */
using System;
using System.Threading.Tasks;
using JalreZa.WasmClient.Properties;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace JalreZa.WasmClient.Components;

public class DialogBoxBase : ComponentBase, IDisposable
    {
    /// <summary>
    /// True only between Show and Hide. Once a result has been passed on, further clicks or a later
    /// close event on this box cannot complete another dialog's task.
    /// </summary>
    private bool _shouldSetResult = false;
    /// <summary>
    /// Holds the stack depth the handler gave the shown dialog. int.MinValue means none, since the
    /// handler's ids start at 1.
    /// </summary>
    private int _id = int.MinValue;
    private bool _firstInitialization = true;

    protected string AcceptButtonIconCssClass;
    protected string AcceptButtonText;
    protected string CancelButtonIconCssClass;
    protected string CancelButtonText;
    protected string HeaderText;
    protected bool IsAcceptButtonEnabled;
    protected bool IsAcceptButtonVisible;
    protected bool IsCancelButtonVisible;
    protected DynamicComponent Form;
    protected Type ComponentType;
    protected ParameterMap Parameters;
    protected bool Visible;

    [Inject]
    private DialogBoxHandler DialogBoxHandler { get; set; } = default!;

    private FormBase? FormBase => Form?.Instance as FormBase;

    public DialogBoxBase()
        {
        InitializeDefaults();
        }

    protected override void OnInitialized()
        {
        // The flag keeps the two subscriptions from being added again if OnInitialized runs more
        // than once on this instance.
        if (_firstInitialization)
            {
            _firstInitialization = false;
            DialogBoxHandler.HidingDialog += DialogBoxHandler_HidingDialog;
            DialogBoxHandler.ShowingDialog += DialogBoxHandler_ShowingDialog;
            }

        base.OnInitialized();
        }

    private void InitializeDefaults()
        {
        AcceptButtonIconCssClass = "fa-solid fa-check me-1";
        AcceptButtonText = Resources.DialogBox_AcceptButton;
        CancelButtonIconCssClass = "fa-solid fa-xmark me-1";
        CancelButtonText = Resources.DialogBox_CancelButton;
        HeaderText = string.Empty;
        IsAcceptButtonEnabled = true;
        IsAcceptButtonVisible = true;
        IsCancelButtonVisible = true;
        }

    private ParameterMap AdjustFormBaseParameters(Type componentType, ParameterMap parameters)
        {
        // Components not derived from FormBase get the caller's map as it is, including null.
        if (!componentType.IsAssignableTo(typeof(FormBase)))
            return parameters;

        // A new map is built from the caller's map, or from an empty one when that is null, and
        // the callbacks are added to it. Each callback has this box as receiver, so the box
        // re-renders after the form raises one.
        ParameterMap adjustedParameters = new(parameters ?? new());
        adjustedParameters.Add(nameof(FormBase.AcceptButtonIconCssClassChanged), EventCallback.Factory.Create<string>(this, FormBase_AcceptButtonIconCssClassChanged));
        adjustedParameters.Add(nameof(FormBase.AcceptButtonTextChanged), EventCallback.Factory.Create<string>(this, FormBase_AcceptButtonTextChanged));
        adjustedParameters.Add(nameof(FormBase.CancelButtonIconCssClassChanged), EventCallback.Factory.Create<string>(this, FormBase_CancelButtonIconCssClassChanged));
        adjustedParameters.Add(nameof(FormBase.CancelButtonTextChanged), EventCallback.Factory.Create<string>(this, FormBase_CancelButtonTextChanged));
        adjustedParameters.Add(nameof(FormBase.IsAcceptButtonEnabledChanged), EventCallback.Factory.Create<bool>(this, FormBase_IsAcceptButtonEnabledChanged));
        adjustedParameters.Add(nameof(FormBase.IsAcceptButtonVisibleChanged), EventCallback.Factory.Create<bool>(this, FormBase_IsAcceptButtonVisibleChanged));
        adjustedParameters.Add(nameof(FormBase.IsCancelButtonVisibleChanged), EventCallback.Factory.Create<bool>(this, FormBase_IsCancelButtonVisibleChanged));
        adjustedParameters.Add(nameof(FormBase.TextChanged), EventCallback.Factory.Create<string>(this, FormBase_TextChanged));
        return adjustedParameters;
        }

    private void Show(int id, Type componentType, ParameterMap parameters)
        {
        _id = id;
        _shouldSetResult = true;
        ComponentType = componentType;
        Parameters = AdjustFormBaseParameters(componentType, parameters);
        Visible = true;
        StateHasChanged();
        }

    private void Hide()
        {
        _id = int.MinValue;
        _shouldSetResult = false;
        // The empty Dummy component keeps a type in place for the form slot while nothing is
        // shown.
        ComponentType = typeof(Dummy);
        Parameters = default;
        Visible = false;
        InitializeDefaults();
        StateHasChanged();
        }

    private void SetResult(object result)
        {
        if (_shouldSetResult)
            DialogBoxHandler.SetResult(result);
        }

    private void DialogBoxHandler_HidingDialog(int id)
        {
        if (_id == id)
            Hide();
        }

    private void DialogBoxHandler_ShowingDialog((int Id, Type ComponentType, ParameterMap Parameters) obj)
        {
        // A box already showing a dialog ignores the request, so it keeps its current form when
        // another dialog is opened on top.
        if (!Visible)
            Show(obj.Id, obj.ComponentType, obj.Parameters);
        }

    private void FormBase_AcceptButtonIconCssClassChanged(string value)
        {
        AcceptButtonIconCssClass = value;
        }

    private void FormBase_AcceptButtonTextChanged(string value)
        {
        AcceptButtonText = value;
        }

    private void FormBase_CancelButtonIconCssClassChanged(string value)
        {
        CancelButtonIconCssClass = value;
        }

    private void FormBase_CancelButtonTextChanged(string value)
        {
        CancelButtonText = value;
        }

    private void FormBase_IsAcceptButtonEnabledChanged(bool value)
        {
        IsAcceptButtonEnabled = value;
        }

    private void FormBase_IsAcceptButtonVisibleChanged(bool value)
        {
        IsAcceptButtonVisible = value;
        }

    private void FormBase_IsCancelButtonVisibleChanged(bool value)
        {
        IsCancelButtonVisible = value;
        }

    private void FormBase_TextChanged(string value)
        {
        HeaderText = value;
        }

    protected async Task OnAcceptButtonClick(MouseEventArgs e)
        {
        FormBase? formBase = FormBase;
        // With no FormBase the dialog closes with a null result. Otherwise the form may return
        // false to keep it open, and on true its Result is what the awaiting caller receives.
        bool okToCloseDialog = formBase != null ? await formBase.OnAcceptButtonClickAsync() : true;
        if (okToCloseDialog)
            SetResult(formBase?.Result);
        }

    protected async Task OnCancelButtonClick(MouseEventArgs e)
        {
        FormBase? formBase = FormBase;
        // Cancel follows the same rule but always passes null.
        bool okToCloseDialog = formBase != null ? await formBase.OnCancelButtonClickAsync() : true;
        if (okToCloseDialog)
            SetResult(null);
        }

    protected void OnClosed(PopupClosedEventArgs e)
        {
        // Closing the popup passes null, and has no effect once Hide has run for this dialog.
        SetResult(null);
        }

    /// <summary>
    /// A box leaving the render tree, such as the nested box of a closed dialog, stops hearing the
    /// handler.
    /// </summary>
    public void Dispose()
        {
        DialogBoxHandler.HidingDialog -= DialogBoxHandler_HidingDialog;
        DialogBoxHandler.ShowingDialog -= DialogBoxHandler_ShowingDialog;
        }

    private sealed class Dummy : ComponentBase
        {
        }
    }
