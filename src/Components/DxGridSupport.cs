/*
 * Grid event handlers that blank cells holding a type's registered empty value and label such
 * values, and null, as blanks in filter menus. They also make editors read-only by property
 * permission, cancel editing of read-only items, and show the detail row only when there are
 * errors to report.
 */
using System.Linq;
using JalreZa.Business;
using JalreZa.Data;
using JalreZa.Security;
using JalreZa.Validation;
using JalreZa.WasmClient.Properties;
using DevExpress.Blazor;

namespace JalreZa.WasmClient.Components;

public static class DxGridSupport
    {
    public static void CustomizeCellDisplayText(GridCustomizeCellDisplayTextEventArgs e)
        {
        if (e.Value != null && EmptyValues.TryGet(e.Value.GetType(), out object emptyValue) && Equals(e.Value, emptyValue))
            e.DisplayText = string.Empty;
        }

    public static void CustomizeDataRowEditor(GridCustomizeDataRowEditorEventArgs e)
        {
        // Items that don't implement IAuthorizeReadWrite stay editable, because the null result
        // falls back to true.
        e.EditSettings.ReadOnly = !((e.DataItem as IAuthorizeReadWrite)?.CanWriteProperty(e.FieldName) ?? true);
        }

    public static void CustomizeElement(GridCustomizeElementEventArgs e)
        {
        if (e.ElementType == GridElementType.DataCell)
            e.CssClass += " text-truncate";
        }

    public static void CustomizeFilterMenu(GridCustomizeFilterMenuEventArgs e)
        {
        foreach (GridFilterMenuDataItem item in e.DataItems)
            {
            // Reads as null OR (registered empty value AND equal), so null gets the blanks label
            // without a type lookup.
            if (item.Value == null || EmptyValues.TryGet(item.Value.GetType(), out object emptyValue) && Equals(item.Value, emptyValue))
                item.DisplayText = Resources.DxGrid_FilterMenu_Blanks;
            }
        }

    public static void CustomizeValidationRowElement(GridCustomizeElementEventArgs e)
        {
        // The detail row shows with padding while its row is being edited or while its item holds
        // at least one Error-severity message; otherwise it is hidden.
        if (e.ElementType == GridElementType.DetailRow)
            e.CssClass = e.Grid.IsEditingRow(e.VisibleIndex) || (e.Grid.GetDataItem(e.VisibleIndex) as IDataMessageInfo)?.GetAllMessages()?.Where(i => i.Severity == RuleSeverity.Error)?.Any() == true
                ? "p-1"
                : "d-none";
        }

    public static void EditStart(GridEditStartEventArgs e)
        {
        // Only an explicit IsReadOnly of true cancels; other items and null both allow editing.
        e.Cancel = (e.DataItem as IEditableBusinessObject)?.IsReadOnly == true;
        }
    }
