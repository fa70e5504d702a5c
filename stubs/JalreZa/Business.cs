// Stand-in for the JalreZa framework (the maker's, not to be had here): the business object
// contracts.
using JalreZa.Business.FieldManager;

namespace JalreZa.Business;

public interface ITrackStatus
{
    bool IsDirty { get; }
    bool IsBusy { get; }
    bool IsSavable { get; }
}

public interface IEditableBusinessObject
{
    bool IsReadOnly { get; }
}

public class ChildChangedEventArgs : EventArgs
{
}

public interface INotifyChildChanged
{
    event EventHandler<ChildChangedEventArgs> ChildChanged;
}

public interface IManagedProperties
{
    IEnumerable<IPropertyInfo> GetManagedProperties();
}
