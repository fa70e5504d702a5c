/*
 * A dialog form that edits a name typed into a plain input and a view model whose asynchronous
 * save is stood in for by a short delay that toggles IsBusy. Accept checks the current text,
 * copies it to Result and only then awaits the save. A second button opens another NameForm
 * through IViewService and shows what that nested form returned.
 */
using System.ComponentModel;
using JalreZa.Client.Components;
using JalreZa.Client.Interfaces;
using JalreZa.WasmClient.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace JalreZa.WasmClient.Example;

public class NameViewModel : IViewModel, INotifyPropertyChanged
{
    private bool _isBusy;

    public event PropertyChangedEventHandler PropertyChanged;

    public bool IsBusy
    {
        get => _isBusy;
        // Only SaveAsync changes the flag, and every change raises PropertyChanged.
        private set
        {
            _isBusy = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsBusy)));
        }
    }

    /// <summary>
    /// Stands for a save to the server.
    /// </summary>
    public async Task SaveAsync()
    {
        // IsBusy stays true for the whole 500 ms wait and is cleared afterwards.
        IsBusy = true;
        await Task.Delay(500);
        IsBusy = false;
    }
}

/// <summary>
/// Asks for a name, refuses Accept while it is empty, and hands the name back.
/// </summary>
public class NameForm : FormBase<NameViewModel>
{
    private string _name = string.Empty;
    private string _nestedResult = "-";

    [Inject]
    private IViewService ViewService { get; set; }

    /// <summary>
    /// The base initialization runs first; the captions are set after it.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        Text = "Enter a name";
        AcceptButtonText = "Save";
        CancelButtonText = "Close";
    }

    public override async Task<bool> OnAcceptButtonClickAsync()
    {
        // Whitespace-only text such as "  " is refused here, and neither Result nor the save is
        // touched.
        if (string.IsNullOrWhiteSpace(_name))
            return false;

        // Result holds the name before the save starts, so it is already set while IsBusy is true.
        Result = _name;
        await ViewModel.SaveAsync();
        return true;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "class", "name-input");
        builder.AddAttribute(2, "value", _name);
        // Updated on every keystroke, so Accept sees the current text even if the input never
        // loses focus.
        builder.AddAttribute(3, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _name = (string)e.Value));
        builder.CloseElement();
        builder.OpenElement(4, "button");
        builder.AddAttribute(5, "class", "open-nested");
        builder.AddAttribute(6, "type", "button");
        builder.AddAttribute(7, "onclick", EventCallback.Factory.Create(this, OpenNestedAsync));
        builder.AddContent(8, "Open another form");
        builder.CloseElement();
        builder.OpenElement(9, "p");
        builder.AddContent(10, "Nested result: ");
        builder.OpenElement(11, "span");
        builder.AddAttribute(12, "class", "nested-result");
        builder.AddContent(13, _nestedResult);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// This opens the same form type again, nested; a null result is shown as "(nothing)".
    /// </summary>
    private async Task OpenNestedAsync()
        => _nestedResult = await ViewService.ShowView<string>(new ViewCriteria(nameof(NameForm))) ?? "(nothing)";
}
