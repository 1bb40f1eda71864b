using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace TaldaTix.Helper.RevitUtils
{
    /// <summary>What the rebar tools read off a host: whether it takes rebar, its thickness and its covers.</summary>
    public static class RebarHostUtils
    {
        /// <summary>A slab placed as a structural foundation (a floor element in the foundation category).</summary>
        public static bool IsFoundationSlab(Element element)
        {
            return element?.Category?.BuiltInCategory == BuiltInCategory.OST_StructuralFoundation
                && element.get_Parameter(BuiltInParameter.FLOOR_ATTR_DEFAULT_THICKNESS_PARAM) != null;
        }

        /// <summary>A valid rebar host that is structural (walls and floors say so in their own parameter).</summary>
        public static bool IsStructuralRebarHost(Element element)
        {
            if (!RebarHostData.IsValidHost(element)) return false;
            Parameter structural = element.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT)
                ?? element.get_Parameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL);
            return structural == null || structural.AsInteger() == 1;
        }

        /// <summary>The thickness of a slab or wall, in feet; other hosts give the height of their box.</summary>
        public static double GetThickness(Element host)
        {
            Parameter thickness = host.get_Parameter(BuiltInParameter.FLOOR_ATTR_DEFAULT_THICKNESS_PARAM)
                ?? host.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM)
                ?? (host as Wall)?.WallType?.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
            if (thickness != null && thickness.HasValue) return thickness.AsDouble();
            BoundingBoxXYZ box = host.get_BoundingBox(null);
            return box != null ? box.Max.Z - box.Min.Z : 0;
        }

        /// <summary>The cover distance (feet) of the host face the parameter names; 0 when the host has no cover set.</summary>
        public static double GetCover(Element host, BuiltInParameter face = BuiltInParameter.CLEAR_COVER_OTHER)
        {
            ElementId coverTypeId = host.get_Parameter(face)?.AsElementId() ?? ElementId.InvalidElementId;
            return host.Document?.GetElement(coverTypeId) is RebarCoverType coverType ? coverType.CoverDistance : 0;
        }
    }
}
