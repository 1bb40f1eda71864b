// Stand-in for Revit's API (area reinforcement): the element holds the boundary, direction and types it
// was given, with its layer parameters. There is no kernel to lay the bars out, so the system reports
// no bars of its own.
namespace Autodesk.Revit.DB.Structure
{
    public partial class AreaReinforcement : Element
    {
        private static readonly (BuiltInParameter Parameter, StorageType Storage)[] LayerParameters =
        {
            (BuiltInParameter.REBAR_SYSTEM_ACTIVE_TOP_DIR_1, StorageType.Integer), (BuiltInParameter.REBAR_SYSTEM_ACTIVE_TOP_DIR_2, StorageType.Integer),
            (BuiltInParameter.REBAR_SYSTEM_ACTIVE_BOTTOM_DIR_1, StorageType.Integer), (BuiltInParameter.REBAR_SYSTEM_ACTIVE_BOTTOM_DIR_2, StorageType.Integer),
            (BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_TOP_DIR_1, StorageType.ElementId), (BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_TOP_DIR_2, StorageType.ElementId),
            (BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_BOTTOM_DIR_1, StorageType.ElementId), (BuiltInParameter.REBAR_SYSTEM_BAR_TYPE_BOTTOM_DIR_2, StorageType.ElementId),
            (BuiltInParameter.REBAR_SYSTEM_SPACING_TOP_DIR_1, StorageType.Double), (BuiltInParameter.REBAR_SYSTEM_SPACING_TOP_DIR_2, StorageType.Double),
            (BuiltInParameter.REBAR_SYSTEM_SPACING_BOTTOM_DIR_1, StorageType.Double), (BuiltInParameter.REBAR_SYSTEM_SPACING_BOTTOM_DIR_2, StorageType.Double)
        };

        private AreaReinforcement(Document doc) : base(doc)
        {
            Category = doc.GetCategory(BuiltInCategory.OST_AreaRein);
            foreach (var (parameter, storage) in LayerParameters) AddParameter(parameter.ToString(), storage, null, parameter);
        }

        public static AreaReinforcement Create(Document doc, Element hostElement, IList<Curve> curveArray, XYZ majorDirection,
            ElementId areaReinforcementTypeId, ElementId rebarBarTypeId, ElementId rebarHookTypeId)
        {
            doc.AssertModifiable();
            return new AreaReinforcement(doc)
            {
                HostId = hostElement.Id, Boundary = curveArray.ToList(), MajorDirection = majorDirection,
                TypeId = areaReinforcementTypeId, BarTypeId = rebarBarTypeId, HookTypeId = rebarHookTypeId
            };
        }

        public ElementId HostId { get; private set; }

        /// <summary>Stand-in only: what the system was created with.</summary>
        public IList<Curve> Boundary { get; private set; }
        public XYZ MajorDirection { get; private set; }
        public ElementId BarTypeId { get; private set; }
        public ElementId HookTypeId { get; private set; }

        public IList<ElementId> GetRebarInSystemIds() => new List<ElementId>();

        /// <summary>Deletes the system; the bars it would leave behind are those it holds (none in the stand-in).</summary>
        public static IList<ElementId> RemoveAreaReinforcementSystem(Document doc, AreaReinforcement system)
        {
            IList<ElementId> bars = system.GetRebarInSystemIds();
            doc.Delete(system.Id);
            return bars;
        }
    }
}
