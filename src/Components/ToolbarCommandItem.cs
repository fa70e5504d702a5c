/*
 * Builds DevExpress toolbar item fragments from UI commands. Render puts a command's name, enabled
 * state and execution onto one DxToolbarItem. RenderSave chooses a color from a change-tracking
 * status and then passes it to Render.
 */
using JalreZa.Business;
using JalreZa.Client.Interfaces;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;

namespace JalreZa.WasmClient.Components;

public static class ToolbarCommandItem
{

	/// <summary>
	/// An explicit text or tooltip takes precedence over the command name, and the display mode
	/// decides where the name is used.
	/// </summary>
	public static RenderFragment Render(ComponentBase componentBase, IUICommand command, object? commandParameter = null, bool beginGroup = false, string? cssClass = null, string? iconCssClass = null, string? text = null, string? tooltip = null, CommandNameDisplayMode commandNameDisplayMode = CommandNameDisplayMode.Text, ButtonRenderStyle renderStyle = ButtonRenderStyle.None, ToolbarItemRenderStyleMode renderStyleMode = ToolbarItemRenderStyleMode.Contained)
	{
		// The arguments are checked when the fragment is created, not when it is rendered.
		if (componentBase == null)
			throw new ArgumentNullException(nameof(componentBase));
		if (command == null)
			throw new ArgumentNullException(nameof(command));

		return (builder) =>
		{
			// The counter restarts at zero on every render, so the item keeps the same sequence
			// numbers between renders.
			var seq = 0;
			// Commands that implement IAsyncCommand go through ExecuteAsync and all others go
			// through Execute, both with the same commandParameter.
			var callback = command is IAsyncCommand asyncCommand ?
				EventCallback.Factory.Create<ToolbarItemClickEventArgs>(componentBase, e => asyncCommand.ExecuteAsync(commandParameter)) :
				EventCallback.Factory.Create<ToolbarItemClickEventArgs>(componentBase, e => command.Execute(commandParameter));

			// With Text mode the name fills the text, and with Tooltip mode it fills the tooltip.
			var commandText = commandNameDisplayMode == CommandNameDisplayMode.Text ? command.Name : null;
			var commandTooltip = commandNameDisplayMode == CommandNameDisplayMode.Tooltip ? command.Name : null;

			builder.OpenComponent<DxToolbarItem>(seq++);
			builder.AddAttribute(seq++, nameof(DxToolbarItem.BeginGroup), beginGroup);
			builder.AddAttribute(seq++, nameof(DxToolbarItem.CssClass), cssClass);
			builder.AddAttribute(seq++, nameof(DxToolbarItem.IconCssClass), iconCssClass);
			builder.AddAttribute(seq++, nameof(DxToolbarItem.RenderStyle), renderStyle);
			builder.AddAttribute(seq++, nameof(DxToolbarItem.RenderStyleMode), renderStyleMode);
			builder.AddAttribute(seq++, nameof(DxToolbarItem.Text), text ?? commandText);
			builder.AddAttribute(seq++, nameof(DxToolbarItem.Tooltip), tooltip ?? commandTooltip);
			// CanExecute is read at render time, so a change in it shows only after the owning
			// component re-renders.
			builder.AddAttribute(seq++, nameof(DxToolbarItem.Enabled), command.CanExecute(commandParameter));
			builder.AddAttribute(seq++, nameof(DxToolbarItem.Click), callback);
			builder.CloseComponent();
		};
	}

	public static RenderFragment RenderSave(ComponentBase componentBase, IUICommand command, ITrackStatus trackStatus, object commandParameter = null, bool beginGroup = false, string cssClass = null, string iconCssClass = "fa-solid fa-floppy-disk", string text = null, string tooltip = null, CommandNameDisplayMode commandNameDisplayMode = CommandNameDisplayMode.Text)
	{
		if (trackStatus == null)
			throw new ArgumentNullException(nameof(trackStatus));

		// A dirty, idle status gives Success when it is savable and Danger when it is not, and a
		// clean or busy status gives None. For example, IsDirty true, IsBusy false and IsSavable
		// false yields Danger.
		var renderStyle = trackStatus.IsDirty && !trackStatus.IsBusy ?
				trackStatus.IsSavable ? ButtonRenderStyle.Success : ButtonRenderStyle.Danger :
				ButtonRenderStyle.None;

		// Only the plain style keeps the contained look, and any color is drawn outlined.
		var renderStyleMode = renderStyle == ButtonRenderStyle.None ? ToolbarItemRenderStyleMode.Contained : ToolbarItemRenderStyleMode.Outline;

		return Render(componentBase, command, commandParameter, beginGroup, cssClass, iconCssClass, text, tooltip, commandNameDisplayMode, renderStyle, renderStyleMode);
	}
}
