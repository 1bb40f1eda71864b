// Stand-in for Revit's API (wall foundations, area reinforcement types, nested family components): records
// holding what Revit would report for them.
namespace Autodesk.Revit.DB
{
    public partial class WallFoundation : Element
    {
        public WallFoundation(Document document) : base(document) { Category = document?.GetCategory(BuiltInCategory.OST_StructuralFoundation); }

        /// <summary>The wall the foundation stands under.</summary>
        public ElementId WallId { get; set; } = ElementId.InvalidElementId;
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public partial class AreaReinforcementType : ElementType
    {
        public AreaReinforcementType(Document document) : base(document) { }
    }
}
