// Stand-in for DevExpress Blazor (not served by any registry here): the enumerations that
// JalreZa.WasmClient uses, with the members it uses.
namespace DevExpress.Blazor;

public enum ButtonRenderStyle
{
    None,
    Primary,
    Secondary,
    Success,
    Danger
}

public enum ToolbarRenderStyleMode
{
    Plain
}

public enum ToolbarItemRenderStyleMode
{
    Contained,
    Outline
}

public enum ToastRenderStyle
{
    Info,
    Warning,
    Danger
}

public enum GridElementType
{
    DataCell,
    DetailRow
}
