/*
 * Declares lookups by code for form parameters, which may be null, and for text.
 */
namespace JalreZa.WasmClient.Components;

public interface IFormCustomizer
{
    ParameterMap? GetParameters(string code);

    string GetText(string code);
}
