// Stand-in for the JalreZa framework (the maker's, not to be had here): empty values and query
// parameters.
namespace JalreZa.Data;

/// <summary>
/// The value that stands for "empty" in a type that cannot be null; other types have none.
/// </summary>
public static class EmptyValues
{
    private static readonly Dictionary<Type, object> _values = new()
    {
        [typeof(string)] = string.Empty,
        [typeof(Guid)] = Guid.Empty,
        [typeof(DateTime)] = DateTime.MinValue
    };

    public static T Get<T>() => TryGet(typeof(T), out var value) ? (T)value : default;

    public static bool TryGet(Type type, out object value) => _values.TryGetValue(type, out value);
}

public class Parameter
{
    public Parameter(string name, object value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }
    public object Value { get; }
}
