/*
 * Shows a Message in a DevExpress popup with no header and a footer of six result buttons: OK,
 * Yes, Yes to all, No, No to all and Cancel. Each button is added on every render but is visible
 * only when IsResultButtonVisible accepts its MessageResult. Each click passes that button's fixed
 * result to OnResultButtonClick. OK and Yes use the primary style and the rest use the secondary
 * style. The popup's Closed event goes to OnPopupClosed.
 */
using JalreZa.Client.Components;
using JalreZa.Client.Properties;
using JalreZa.Extensions;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace JalreZa.WasmClient.Components;

public class MessageBox : MessageBoxBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<DxPopup>(0);
		// A null Message gives the popup a null body text rather than an exception.
		builder.AddAttribute(1, "BodyText", Message?.Text);
		builder.AddAttribute(2, "ShowFooter", true);
		builder.AddAttribute(3, "ShowHeader", false);
		// Opening and closing follow IsVisible from the base class, so showing or hiding the box
		// means changing that value and re-rendering.
		builder.AddAttribute(4, "Visible", IsVisible);
		builder.AddAttribute(5, "Closed", EventCallback.Factory.Create<PopupClosedEventArgs>(this, OnPopupClosed));
		builder.AddAttribute(6, "FooterContentTemplate", (RenderFragment<IPopupElementInfo>)(context => builder2 =>
		{
			// Blazor matches elements between renders by these sequence numbers, so they must stay
			// unique and increasing when buttons are added or reordered.
			builder2.OpenComponent<DxButton>(7);
			builder2.AddAttribute(8, "CssClass", "popup-button");
			builder2.AddAttribute(9, "RenderStyle", ButtonRenderStyle.Primary);
			builder2.AddAttribute(10, "Text", Resources.MessageResult_OK);
			// A hidden button stays in the render tree with Visible set to false, so the sequence
			// numbers stay the same whichever buttons show.
			builder2.AddAttribute(11, "Visible", IsResultButtonVisible(MessageResult.Ok));
			// Each lambda captures its own constant result. For example, pressing the Yes button
			// calls OnResultButtonClick(MessageResult.Yes) no matter which other buttons are
			// visible.
			builder2.AddAttribute(12, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnResultButtonClick(MessageResult.Ok)));
			builder2.CloseComponent();
			builder2.AddMarkupContent(13, "\r\n\t\t");
			builder2.OpenComponent<DxButton>(14);
			builder2.AddAttribute(15, "CssClass", "popup-button");
			builder2.AddAttribute(16, "RenderStyle", ButtonRenderStyle.Primary);
			builder2.AddAttribute(17, "Text", Resources.MessageResult_Yes);
			builder2.AddAttribute(18, "Visible", IsResultButtonVisible(MessageResult.Yes));
			builder2.AddAttribute(19, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnResultButtonClick(MessageResult.Yes)));
			builder2.CloseComponent();
			builder2.AddMarkupContent(20, "\r\n\t\t");
			builder2.OpenComponent<DxButton>(21);
			builder2.AddAttribute(22, "CssClass", "popup-button");
			builder2.AddAttribute(23, "RenderStyle", ButtonRenderStyle.Secondary);
			builder2.AddAttribute(24, "Text", Resources.MessageResult_YesToAll);
			builder2.AddAttribute(25, "Visible", IsResultButtonVisible(MessageResult.YesToAll));
			builder2.AddAttribute(26, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnResultButtonClick(MessageResult.YesToAll)));
			builder2.CloseComponent();
			builder2.AddMarkupContent(27, "\r\n\t\t");
			builder2.OpenComponent<DxButton>(28);
			builder2.AddAttribute(29, "CssClass", "popup-button");
			builder2.AddAttribute(30, "RenderStyle", ButtonRenderStyle.Secondary);
			builder2.AddAttribute(31, "Text", Resources.MessageResult_No);
			builder2.AddAttribute(32, "Visible", IsResultButtonVisible(MessageResult.No));
			builder2.AddAttribute(33, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnResultButtonClick(MessageResult.No)));
			builder2.CloseComponent();
			builder2.AddMarkupContent(34, "\r\n\t\t");
			builder2.OpenComponent<DxButton>(35);
			builder2.AddAttribute(36, "CssClass", "popup-button");
			builder2.AddAttribute(37, "RenderStyle", ButtonRenderStyle.Secondary);
			builder2.AddAttribute(38, "Text", Resources.MessageResult_NoToAll);
			builder2.AddAttribute(39, "Visible", IsResultButtonVisible(MessageResult.NoToAll));
			builder2.AddAttribute(40, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnResultButtonClick(MessageResult.NoToAll)));
			builder2.CloseComponent();
			builder2.AddMarkupContent(41, "\r\n\t\t");
			builder2.OpenComponent<DxButton>(42);
			builder2.AddAttribute(43, "CssClass", "popup-button");
			builder2.AddAttribute(44, "RenderStyle", ButtonRenderStyle.Secondary);
			builder2.AddAttribute(45, "Text", Resources.MessageResult_Cancel);
			builder2.AddAttribute(46, "Visible", IsResultButtonVisible(MessageResult.Cancel));
			builder2.AddAttribute(47, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnResultButtonClick(MessageResult.Cancel)));
			builder2.CloseComponent();
		}));
		builder.CloseComponent();
	}
}
