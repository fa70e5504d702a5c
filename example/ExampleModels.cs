/*
 * Small models that the example pages and forms work on: a signed-in principal that carries one
 * name claim, synchronous and asynchronous commands built from delegates with an optional guard, a
 * document that holds status flags, and a person whose missing name is reported through
 * INotifyDataErrorInfo.
 */
using System.Collections;
using System.ComponentModel;
using System.Security.Claims;
using JalreZa.Business;
using JalreZa.Business.FieldManager;
using JalreZa.Client.Interfaces;
using JalreZa.Security;

namespace JalreZa.WasmClient.Example;

/// <summary>
/// The identity gets the non-empty authentication type "Example", so its IsAuthenticated is true
/// and Home shows the name instead of "nobody".
/// </summary>
public class ExampleUser(string name) : ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, name) }, "Example")), IDefaultPrincipal
{
}

public class ExampleCommand(string name, Action execute, Func<bool> canExecute = null) : IUICommand
{
    public string Name => name;

    public event EventHandler CanExecuteChanged;

    /// <summary>
    /// With no guard given, the command can always execute.
    /// </summary>
    public bool CanExecute(object parameter) => canExecute?.Invoke() ?? true;

    public virtual void Execute(object parameter) => execute();

    /// <summary>
    /// Nothing in the class raises this on its own, so callers must call it after they change
    /// whatever the guard reads.
    /// </summary>
    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
}

/// <summary>
/// Null is passed as the synchronous action because the overridden Execute never reaches the base
/// one.
/// </summary>
public class ExampleAsyncCommand(string name, Func<Task> execute, Func<bool> canExecute = null) : ExampleCommand(name, null, canExecute), IAsyncCommand
{
    /// <summary>
    /// Starts the asynchronous work and returns without waiting for it to finish.
    /// </summary>
    public override void Execute(object parameter) => ExecuteAsync(parameter);

    public Task ExecuteAsync(object parameter) => execute();
}

public class ExampleDocument : ITrackStatus
{
    public bool IsDirty { get; set; }
    public bool IsBusy { get; set; }
    public bool IsSavable { get; set; } = true;
}

/// <summary>
/// A model that reports its own errors: the name is required.
/// </summary>
public class ExamplePerson : INotifyDataErrorInfo, IManagedProperties
{
    private string _name = string.Empty;

    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            // Raised on every set, even when the value is unchanged, so that validators read
            // GetErrors again.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(Name)));
        }
    }

    /// <summary>
    /// A new person starts with an empty name, so it has an error until a name is typed.
    /// </summary>
    public bool HasErrors => string.IsNullOrEmpty(Name);

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    /// <summary>
    /// Only Name can have errors; any other property name, including null or empty for the whole
    /// object, gets an empty list.
    /// </summary>
    public IEnumerable GetErrors(string propertyName)
        => propertyName == nameof(Name) && HasErrors ? new[] { "Name is required." } : Array.Empty<string>();

    public IEnumerable<IPropertyInfo> GetManagedProperties() => new[] { new PropertyInfo(nameof(Name)) };

    private record PropertyInfo(string Name) : IPropertyInfo;
}
