// Stand-in for DevExpress Blazor's grid and tree list (not served by any registry here): the event
// arguments that the grid raises, made by whoever stands for the grid.
namespace DevExpress.Blazor;

public interface IGrid
{
    bool IsEditingRow(int visibleIndex);

    object GetDataItem(int visibleIndex);
}

public class GridCustomizeCellDisplayTextEventArgs
{
    public object Value { get; set; }
    public string DisplayText { get; set; }
}

public class TreeListCustomizeCellDisplayTextEventArgs
{
    public object Value { get; set; }
    public string DisplayText { get; set; }
}

public class GridEditorSettings
{
    public bool ReadOnly { get; set; }
}

public class GridCustomizeDataRowEditorEventArgs
{
    public object DataItem { get; set; }
    public string FieldName { get; set; }
    public GridEditorSettings EditSettings { get; } = new();
}

public class GridCustomizeElementEventArgs
{
    public GridElementType ElementType { get; set; }
    public string CssClass { get; set; }
    public int VisibleIndex { get; set; }
    public IGrid Grid { get; set; }
}

public class GridFilterMenuDataItem
{
    public object Value { get; set; }
    public string DisplayText { get; set; }
}

public class GridCustomizeFilterMenuEventArgs
{
    public List<GridFilterMenuDataItem> DataItems { get; } = new();
}

public class GridEditStartEventArgs
{
    public object DataItem { get; set; }
    public bool Cancel { get; set; }
}

public class GridDetailRowTemplateContext
{
    public object DataItem { get; set; }
}
