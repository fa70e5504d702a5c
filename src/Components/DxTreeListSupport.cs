/*
 * Blanks a tree list cell whose value equals the empty value registered for its type, while null
 * values keep their text.
 */
using JalreZa.Data;
using DevExpress.Blazor;

namespace JalreZa.WasmClient.Components;

public static class DxTreeListSupport
    {
    public static void CustomizeCellDisplayText(TreeListCustomizeCellDisplayTextEventArgs e)
        {
        if (e.Value != null && EmptyValues.TryGet(e.Value.GetType(), out object emptyValue) && Equals(e.Value, emptyValue))
            e.DisplayText = string.Empty;
        }
    }
