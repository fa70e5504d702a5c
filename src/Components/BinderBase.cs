/*
 * Base class that stores a required, non-null source object for derived types.
 */
namespace JalreZa.WasmClient.Components;

public abstract class BinderBase<T>
{
    private T _source;
    protected T Source => _source;

    protected BinderBase(T source) => _source = source ?? throw new ArgumentNullException(nameof(source));
}
