/*
 * Renders a DevExpress popup whose body hosts a component of any type, created at run time from
 * ComponentType and Parameters, and whose footer holds an accept button and a cancel button. The
 * base class supplies the texts, flags and click handlers, and this class maps them onto DxPopup
 * and DxButton parameters. On each render that creates the hosted component, the instance is
 * captured into Form. Closing the popup is routed to OnClosed.
 */
using JalreZa.Client.Properties;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace JalreZa.WasmClient.Components;

public class DialogBox : DialogBoxBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<DxPopup>(0);
		// Escape and outside clicks close the popup only while the cancel button is shown, so a
		// dialog without a cancel button is not dismissed by these gestures.
		builder.AddAttribute(1, "CloseOnEscape", IsCancelButtonVisible);
		builder.AddAttribute(2, "CloseOnOutsideClick", IsCancelButtonVisible);
		builder.AddAttribute(3, "HeaderText", HeaderText);
		builder.AddAttribute(4, "MaxHeight", "95vh");
		// The footer disappears when neither button is visible, and the header disappears when
		// HeaderText is null or empty.
		builder.AddAttribute(5, "ShowFooter", IsAcceptButtonVisible || IsCancelButtonVisible);
		builder.AddAttribute(6, "ShowHeader", !string.IsNullOrEmpty(HeaderText));
		builder.AddAttribute(7, "Visible", Visible);
		builder.AddAttribute(8, "Width", "auto");
		builder.AddAttribute(9, "Closed", EventCallback.Factory.Create<PopupClosedEventArgs>(this, OnClosed));
		// The body fragment reads ComponentType and Parameters at render time, so changing them
		// and re-rendering swaps the hosted component.
		builder.AddAttribute(10, "BodyContentTemplate", (RenderFragment<IPopupElementInfo>)(context => builder2 =>
		{
			builder2.OpenComponent<DialogBox>(11);
			builder2.CloseComponent();
			builder2.AddMarkupContent(12, "\r\n\t\t");
			builder2.OpenComponent<DynamicComponent>(13);
			builder2.AddAttribute(14, "Type", ComponentType);
			builder2.AddAttribute(15, "Parameters", Parameters);
			// Runs when a DynamicComponent instance is attached and overwrites Form with it, so
			// Form always refers to the latest instance.
			builder2.AddComponentReferenceCapture(16, value =>
			{
				Form = (DynamicComponent)value;
			});
			builder2.CloseComponent();
		}));
		builder.AddAttribute(17, "FooterContentTemplate", (RenderFragment<IPopupElementInfo>)(context => builder2 =>
		{
			builder2.OpenComponent<DxButton>(18);
			builder2.AddAttribute(19, "CssClass", "popup-button");
			builder2.AddAttribute(20, "IconCssClass", AcceptButtonIconCssClass);
			builder2.AddAttribute(21, "RenderStyle", ButtonRenderStyle.Primary);
			builder2.AddAttribute(22, "Text", AcceptButtonText);
			// Only the accept button has an Enabled flag; the cancel button can be hidden but
			// never disabled.
			builder2.AddAttribute(23, "Enabled", IsAcceptButtonEnabled);
			builder2.AddAttribute(24, "Visible", IsAcceptButtonVisible);
			builder2.AddAttribute(25, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, OnAcceptButtonClick));
			builder2.CloseComponent();
			builder2.AddMarkupContent(26, "\r\n\t\t");
			builder2.OpenComponent<DxButton>(27);
			builder2.AddAttribute(28, "CssClass", "popup-button");
			builder2.AddAttribute(29, "IconCssClass", CancelButtonIconCssClass);
			builder2.AddAttribute(30, "RenderStyle", ButtonRenderStyle.Secondary);
			builder2.AddAttribute(31, "Text", CancelButtonText);
			builder2.AddAttribute(32, "Visible", IsCancelButtonVisible);
			builder2.AddAttribute(33, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelButtonClick));
			builder2.CloseComponent();
		}));
		builder.CloseComponent();
	}
}
