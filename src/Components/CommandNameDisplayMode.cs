/*
 * Lists three ways a command's name can be shown: not at all, as text, or as a tooltip.
 */
namespace JalreZa.WasmClient.Components;

public enum CommandNameDisplayMode
{
  None,
  Text,
  Tooltip
}
