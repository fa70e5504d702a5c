/*
 * A page at /secret, guarded by the policy named SecretPage, that shows a heading and a Back
 * button whose click calls IViewService.HideView.
 */
using JalreZa.Client.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace JalreZa.WasmClient.Example.Pages;

/// <summary>
/// Shown only to a user who holds the SecretPage tool and stock permissions.
/// </summary>
[Route("/secret")]
[Authorize(Policy = nameof(SecretPage))]
public class SecretPage : ComponentBase
{
    [Inject]
    private IViewService ViewService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h1");
        builder.AddContent(1, "The protected page");
        builder.CloseElement();
        builder.OpenElement(2, "button");
        builder.AddAttribute(3, "id", "back");
        builder.AddAttribute(4, "type", "button");
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create(this, ViewService.HideView));
        builder.AddContent(6, "Back");
        builder.CloseElement();
    }
}
