// Stand-in for the JalreZa framework (the maker's, not to be had here): a dial (lookup list) and its
// entries, each entry a set of member values.
using System.Globalization;

namespace JalreZa.Tools;

public interface IDial
{
    string ValueMember { get; }
    string DisplayMember { get; }

    DialEntry GetEntry(string member, object value);
}

public class DialEntry : Dictionary<string, string>
{
    public object GetPropertyValue(string name) => TryGetValue(name, out var value) ? value : null;
}

public class Dial : IDial
{
    public string ValueMember { get; set; }
    public string DisplayMember { get; set; }
    public List<DialEntry> Entries { get; set; } = new();

    /// <summary>
    /// Values are compared in their invariant text form.
    /// </summary>
    public DialEntry GetEntry(string member, object value)
    {
        var text = Convert.ToString(value, CultureInfo.InvariantCulture);
        return Entries.FirstOrDefault(i => i.TryGetValue(member, out var entryValue) && entryValue == text);
    }
}
