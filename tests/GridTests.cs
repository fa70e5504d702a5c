/*
 * Checks the static DevExpress grid helpers in DxGridSupport and DxTreeListSupport, then the
 * validation detail row. Each helper gets a freshly built event argument object, and the test
 * reads back the field the helper writes. Two private test types supply the data: Row answers the
 * read-only, write-permission and message questions, and Grid reports which visible index is being
 * edited and returns items by index.
 */
using Bunit;
using DevExpress.Blazor;
using JalreZa.Business;
using JalreZa.Security;
using JalreZa.Validation;
using JalreZa.WasmClient.Components;

namespace JalreZa.WasmClient.Tests;

public class GridTests
{
    /// <summary>
    /// Every property except Id is writable, so the Id and Name pair in the editor check reaches
    /// both branches. readOnly drives edit cancelling, and messages drives the validation row.
    /// </summary>
    private class Row(bool readOnly, params DataMessage[] messages) : IAuthorizeReadWrite, IEditableBusinessObject, IDataMessageInfo
    {
        public bool IsReadOnly => readOnly;
        public bool CanWriteProperty(string propertyName) => propertyName != "Id";
        public IEnumerable<DataMessage> GetAllMessages() => messages;
    }

    /// <summary>
    /// Only the index passed as editingRow counts as being edited, and GetDataItem throws for an
    /// index past the items given.
    /// </summary>
    private class Grid(int editingRow, params object[] items) : IGrid
    {
        public bool IsEditingRow(int visibleIndex) => visibleIndex == editingRow;
        public object GetDataItem(int visibleIndex) => items[visibleIndex];
    }

    [Fact]
    public void Cells_filter_menus_and_editors_follow_the_grid_rules()
    {
        // DisplayText starts non-empty, so a result of "" shows that the helper cleared it and
        // "shown" shows that it left it alone.
        string Text(object value)
        {
            var e = new GridCustomizeCellDisplayTextEventArgs { Value = value, DisplayText = "shown" };
            DxGridSupport.CustomizeCellDisplayText(e);
            return e.DisplayText;
        }
        // Empty text, Guid.Empty and DateTime.MinValue are blanked, while zero and ordinary text
        // keep their display text.
        Assert.Equal(new[] { "", "", "", "shown", "shown" }, new object[] { "", Guid.Empty, DateTime.MinValue, 0, "x" }.Select(Text));
        var treeCell = new TreeListCustomizeCellDisplayTextEventArgs { Value = Guid.Empty, DisplayText = "shown" };
        DxTreeListSupport.CustomizeCellDisplayText(treeCell);
        Assert.Equal("", treeCell.DisplayText);

        var filterMenu = new GridCustomizeFilterMenuEventArgs();
        // Both null and empty values take the (Blanks) caption; every other value keeps its own.
        filterMenu.DataItems.AddRange(new object[] { null, "", "x" }.Select(i => new GridFilterMenuDataItem { Value = i, DisplayText = "x" }));
        DxGridSupport.CustomizeFilterMenu(filterMenu);
        Assert.Equal(new[] { "(Blanks)", "(Blanks)", "x" }, filterMenu.DataItems.Select(i => i.DisplayText));

        bool ReadOnly(object item, string field)
        {
            var e = new GridCustomizeDataRowEditorEventArgs { DataItem = item, FieldName = field };
            DxGridSupport.CustomizeDataRowEditor(e);
            return e.EditSettings.ReadOnly;
        }
        // Only Id on an IAuthorizeReadWrite item becomes read-only; a plain string carries no
        // permissions and stays editable.
        Assert.Equal(new[] { true, false, false }, new[] { ReadOnly(new Row(false), "Id"), ReadOnly(new Row(false), "Name"), ReadOnly("plain", "Id") });

        bool Cancelled(object item)
        {
            var e = new GridEditStartEventArgs { DataItem = item };
            DxGridSupport.EditStart(e);
            return e.Cancel;
        }
        // Editing is cancelled only for a row whose IsReadOnly is true.
        Assert.Equal(new[] { true, false, false }, new[] { Cancelled(new Row(true)), Cancelled(new Row(false)), Cancelled("plain") });

        var cell = new GridCustomizeElementEventArgs { ElementType = GridElementType.DataCell, CssClass = "cell" };
        DxGridSupport.CustomizeElement(cell);
        // The truncation class is appended to the existing class after a space.
        Assert.Equal("cell text-truncate", cell.CssClass);
    }

    [Fact]
    public void The_validation_row_shows_only_while_editing_or_on_errors_with_the_error_descriptions()
    {
        using var context = new ExampleContext();
        var failing = new Row(false, new DataMessage("Too long.", RuleSeverity.Error), new DataMessage("Odd.", RuleSeverity.Warning), new DataMessage("Taken.", RuleSeverity.Error));
        // Row 0 has two errors and a warning, row 1 is in edit mode with no messages, and row 2
        // has only a warning.
        var grid = new Grid(1, failing, new Row(false), new Row(false, new DataMessage("Odd.", RuleSeverity.Warning)));
        string RowClass(int index)
        {
            var e = new GridCustomizeElementEventArgs { ElementType = GridElementType.DetailRow, VisibleIndex = index, Grid = grid };
            DxGridSupport.CustomizeValidationRowElement(e);
            return e.CssClass;
        }

        // Rows 0 and 1 show with padding, while row 2 is hidden because a warning alone does not
        // count.
        Assert.Equal(new[] { "p-1", "p-1", "d-none" }, Enumerable.Range(0, 3).Select(RowClass));
        var row = context.Render<DxGridValidationRow>(parameters => parameters.Add(i => i.Context, new GridDetailRowTemplateContext { DataItem = failing }));
        // Only the Error messages are joined with a space, in their order, and the warning is left
        // out.
        Assert.Equal("Too long. Taken.", row.Find(".validation-message").TextContent);
        row.Render(parameters => parameters.Add(i => i.Context, new GridDetailRowTemplateContext { DataItem = new Row(false) }));
        // With no messages the component renders no markup at all.
        Assert.Equal("", row.Markup);
    }
}
