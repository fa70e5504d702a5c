/*
 * Looks DevExpress strings up first in this assembly's LocalizationRes resources, which are loaded
 * on first use. Keys missing there fall back to the inherited GetString.
 */
using System.Resources;
using DevExpress.Blazor.Localization;

namespace JalreZa.WasmClient.Services;

public sealed class LocalizationService : DxLocalizationService, IDxLocalizationService
{
    string IDxLocalizationService.GetString(string key)
        => (_resourceManager ??= new ResourceManager("JalreZa.WasmClient.Resources.LocalizationRes", typeof(LocalizationService).Assembly)).GetString(key) ?? GetString(key);

    private ResourceManager _resourceManager;
}
