/*
 * Column rebar command with the Advanced switch on, its own saved-selection key and its own
 * licence product key; Revit runs it under a manual transaction.
 */
using Autodesk.Revit.Attributes;
using TaldaTix.Models.Licensing;

namespace TaldaTix.Tools.ColumnRebar;


[Transaction(TransactionMode.Manual)]
public class AdvancedColumnRebar : ColumnRebar
{
    protected override bool Advanced => true;
    protected override string SelectionKey => "advanced_column_rebar_custom";
    protected override string ProductKey => ProductKeys.AdvancedColumnRebar;
}
