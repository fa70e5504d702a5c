/*
 * Joins the descriptions of the detail row item's Error-severity messages with single spaces into
 * Errors, recomputed on each parameter set. Items without IDataMessageInfo give an empty string.
 */
using System.Linq;
using JalreZa.Validation;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;

namespace JalreZa.WasmClient.Components;

public class DxGridValidationRowBase : ComponentBase
    {
    [Parameter]
    public GridDetailRowTemplateContext Context { get; set; }

    protected string Errors;

    protected override void OnParametersSet()
        {
        Errors = Context.DataItem is IDataMessageInfo messageInfo ? string.Join(" ", messageInfo.GetAllMessages().Where(i => i.Severity == RuleSeverity.Error).Select(i => i.Description)) : string.Empty;

        base.OnParametersSet();
        }
    }
