/*
 * Declares the namespace imports and an empty component whose BuildRenderTree adds nothing, so
 * rendering it produces no output.
 */
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using DevExpress.Blazor;
using JalreZa.WasmClient;
using JalreZa.WasmClient.Components;

namespace JalreZa.WasmClient;
public class _Imports : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    }
}
