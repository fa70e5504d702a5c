/*
 * Renders the version badge, followed in both cases by the current version text. When the base
 * reports an outdated version, it shows an alert icon whose tooltip names the latest version;
 * otherwise it shows a plain info icon.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using JalreZa.WasmClient.Properties;

namespace JalreZa.WasmClient.Components
{
    public class VersionInfo : VersionInfoBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (IsOutdated)
            {
                // Sequence numbers are fixed per call site and differ between branches, so the
                // renderer can match frames across renders when IsOutdated flips.
                builder.OpenElement(0, "i");
                builder.AddAttribute(1, "class", "fa-solid fa-circle-exclamation fa-fade me-1 version-info-outdated");
                builder.AddAttribute(2, "title", string.Format(Resources.VersionInfo_IsOutdated, LatestVersion));
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(3, "<i class=\"fa-solid fa-circle-info me-1 version-info\"></i>");
            }
            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "version-info");
            builder.AddContent(6, CurrentVersion);
            builder.CloseElement();
        }
    }
}
