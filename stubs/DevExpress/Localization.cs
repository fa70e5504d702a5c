// Stand-in for DevExpress Blazor's localization service (not served by any registry here): it has
// no texts of its own, so it answers every key with the key itself.
namespace DevExpress.Blazor.Localization;

public interface IDxLocalizationService
{
    string GetString(string key);
}

public class DxLocalizationService : IDxLocalizationService
{
    public string GetString(string key) => key;
}
