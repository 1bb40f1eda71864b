/*
 * Manual-transaction Revit command reusing FramingRebar2, changing only its advanced flag and the
 * selection and product keys it supplies.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Models.Licensing;

namespace TaldaTix.Tools.FramingRebar;


[Transaction(TransactionMode.Manual)]
public class AdvancedFramingRebar : FramingRebar2
{
    protected override bool Advanced => true;
    protected override string SelectionKey => Resources.AdvancedFramingRebar;
    protected override string ProductKey => ProductKeys.AdvancedFramingRebar;
}
