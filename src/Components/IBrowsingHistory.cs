/*
 * Declares a history of locations: push a URI, get the previous location, and test whether it is
 * empty.
 */
namespace JalreZa.WasmClient.Components;

public interface IBrowsingHistory
{
    string GetPreviousLocation();

    void PushLocation(string uri);

    bool IsEmpty();
}
