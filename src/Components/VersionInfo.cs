using System;
using Microsoft.AspNetCore.Components;
using JalreZa.WasmClient.Properties;

namespace JalreZa.WasmClient.Components
{
    /// <summary>
    /// Renders an icon and the current version; when outdated, the icon fades and its tooltip names
    /// the latest version from the resource format string.
    /// </summary>
    public class VersionInfo : VersionInfoBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (IsOutdated)
            {
                // Sequence numbers 0 to 6 are fixed per call site so the renderer can diff
                // branches; keep them unique and constant when editing.
                __builder.OpenElement(0, "i");
                __builder.AddAttribute(1, "class", "fa-solid fa-circle-exclamation fa-fade me-1 version-info-outdated");
                __builder.AddAttribute(2, "title", global::System.String.Format(global::JalreZa.WasmClient.Properties.Resources.VersionInfo_IsOutdated, LatestVersion));
                __builder.CloseElement();
            }
            else
            {
                __builder.AddMarkupContent(3, "<i class=\"fa-solid fa-circle-info me-1 version-info\"></i>");
            }
            __builder.OpenElement(4, "span");
            __builder.AddAttribute(5, "class", "version-info");
            __builder.AddContent(6, CurrentVersion);
            __builder.CloseElement();
        }
    }
}
