namespace JalreZa.WasmClient.Example;

/// <summary>
/// What the example's actions handed back, kept outside the page, because the busy spinner
/// replaces the page while a form works.
/// </summary>
public class ExampleOutcomes
{
    private readonly Dictionary<string, string> _values = new();

    public event Action Changed;

    public string this[string name]
    {
        get => _values.GetValueOrDefault(name, "-");
        set
        {
            _values[name] = value;
            Changed?.Invoke();
        }
    }
}
