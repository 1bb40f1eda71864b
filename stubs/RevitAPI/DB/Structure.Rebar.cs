// Stand-in for Revit's API (Autodesk.Revit.DB.Structure rebar): bar, hook and cover types are plain
// records; a rebar holds the curves, host and layout it was given, and its bar positions are those
// curves moved along the layout's normal, computed for real (no hooks or bends are drawn).
namespace Autodesk.Revit.DB.Structure
{
    /// <summary>
    /// Rebar types only store the values set on them, and a rebar keeps the curves, host and normal
    /// it was made with. The shape-driven accessor writes the layout rule, position count, array
    /// length, side and first/last exclusions that the position, quantity and centre-line queries
    /// then read back.
    /// </summary>
    public enum RebarStyle { Standard, StirrupTie }

    public enum RebarHookOrientation { Right = -1, Left = 1 }

    public enum RebarLayoutRule { Single, FixedNumber, MaximumSpacing, NumberWithSpacing, MinimumClearSpacing }

    public enum MultiplanarOption { IncludeOnlyPlanarCurves, IncludeAllMultiplanarCurves }

    public enum RebarFreeFormValidationResult { Success, CurveLoopsNotCoplanar, Failure }

    public partial class RebarBarType : ElementType
    {
        private double? nominal;

        public RebarBarType(Document document) : base(document) { Category = document?.GetCategory(BuiltInCategory.OST_Rebar); }

        public static RebarBarType Create(Document doc) { doc.AssertModifiable(); return new RebarBarType(doc); }

        public double BarModelDiameter { get; set; }

        /// <summary>The nominal diameter; the stand-in takes the model diameter until one is set.</summary>
        public double BarNominalDiameter { get => nominal ?? BarModelDiameter; set => nominal = value; }

        public double StirrupTieBendDiameter { get; set; }

        public double StandardBendDiameter { get; set; }
    }

    public partial class RebarHookType : ElementType
    {
        public RebarHookType(Document document) : base(document) { }

        public static RebarHookType Create(Document doc, double angle, double multiplier)
        {
            doc.AssertModifiable();
            return new RebarHookType(doc) { HookAngle = angle, StraightLineMultiplier = multiplier };
        }

        public RebarStyle Style { get; set; }

        public double HookAngle { get; set; }

        public double StraightLineMultiplier { get; set; }
    }

    public partial class RebarCoverType : ElementType
    {
        public RebarCoverType(Document document) : base(document) { }

        public double CoverDistance { get; set; }
    }

    public partial class RebarHostData
    {
        private static readonly BuiltInCategory[] HostCategories =
        {
            BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_StructuralFoundation,
            BuiltInCategory.OST_Floors, BuiltInCategory.OST_Walls
        };

        /// <summary>The stand-in takes the concrete categories Revit lets hold rebar as valid hosts.</summary>
        public static bool IsValidHost(Element element) => element?.Category != null && HostCategories.Contains(element.Category.BuiltInCategory);
    }

    public partial class Rebar : Element
    {
        private readonly List<Curve> curves;
        private readonly List<CurveLoop> freeForm;
        private readonly HashSet<int> excluded = new HashSet<int>();
        private readonly HashSet<ElementId> unobscured = new HashSet<ElementId>();
        private readonly HashSet<ElementId> solid = new HashSet<ElementId>();

        private Rebar(Document doc, RebarBarType barType, Element host, XYZ normal, IEnumerable<Curve> curves, IEnumerable<CurveLoop> loops) : base(doc)
        {
            Category = doc.GetCategory(BuiltInCategory.OST_Rebar);
            TypeId = barType?.Id ?? ElementId.InvalidElementId;
            HostId = host?.Id ?? ElementId.InvalidElementId;
            Normal = normal;
            this.curves = curves?.ToList() ?? new List<Curve>();
            freeForm = loops?.ToList();
            AddParameter("Rebar Number", StorageType.String, string.Empty, BuiltInParameter.REBAR_NUMBER);
        }

        public static Rebar CreateFromCurves(Document doc, RebarStyle style, RebarBarType barType, RebarHookType startHook, RebarHookType endHook,
            Element host, XYZ norm, IList<Curve> curves, RebarHookOrientation startHookOrient, RebarHookOrientation endHookOrient,
            bool useExistingShapeIfPossible, bool createNewShape)
        {
            doc.AssertModifiable();
            if (curves == null || curves.Count == 0) throw new Exceptions.ArgumentException("The curves are empty.");
            // Unlike Revit, which checks that the host can hold rebar and matches or makes a rebar
            // shape for the curves, this stub takes any host and ignores
            // useExistingShapeIfPossible and createNewShape.
            var rebar = new Rebar(doc, barType, host, norm, curves, null)
            {
                Style = style, StartHookTypeId = startHook?.Id ?? ElementId.InvalidElementId, EndHookTypeId = endHook?.Id ?? ElementId.InvalidElementId,
                StartHookOrientation = startHookOrient, EndHookOrientation = endHookOrient
            };
            // As Revit: the Style parameter, 0 Standard, 1 Stirrup/Tie.
            rebar.AddParameter("Style", StorageType.Integer, (int)style, BuiltInParameter.REBAR_ELEM_HOOK_STYLE);
            return rebar;
        }

        /// <summary>A free-form rebar set: one bar position per curve loop.</summary>
        public static Rebar CreateFreeForm(Document doc, RebarBarType barType, Element host, IList<CurveLoop> curves, out RebarFreeFormValidationResult error)
        {
            doc.AssertModifiable();
            // Unlike Revit, which validates the curve loops and can report a failing result, this
            // stub never checks them and always reports Success.
            error = RebarFreeFormValidationResult.Success;
            return new Rebar(doc, barType, host, null, null, curves);
        }

        public RebarStyle Style { get; private set; }

        public ElementId HostId { get; }

        public ElementId StartHookTypeId { get; private set; } = ElementId.InvalidElementId;

        public ElementId EndHookTypeId { get; private set; } = ElementId.InvalidElementId;

        public RebarHookOrientation StartHookOrientation { get; private set; }

        public RebarHookOrientation EndHookOrientation { get; private set; }

        /// <summary>Stand-in only: the normal the bar was created with (the direction its set is laid out along).</summary>
        public XYZ Normal { get; internal set; }

        public RebarLayoutRule LayoutRule { get; internal set; } = RebarLayoutRule.Single;

        public double ArrayLength { get; internal set; }

        public double MaxSpacing { get; internal set; }

        internal bool BarsOnNormalSide { get; set; } = true;

        internal int Positions { get; set; } = 1;

        public bool IsRebarFreeForm() => freeForm != null;

        public ElementId GetHostId() => HostId;

        public int Quantity => Enumerable.Range(0, NumberOfBarPositions).Count(DoesBarExistAtPosition);

        public int NumberOfBarPositions => freeForm?.Count ?? Positions;

        public bool DoesBarExistAtPosition(int barPositionIndex) => barPositionIndex >= 0 && barPositionIndex < NumberOfBarPositions && !excluded.Contains(barPositionIndex);

        internal void Exclude(int barPositionIndex, bool exclude) { if (exclude) excluded.Add(barPositionIndex); else excluded.Remove(barPositionIndex); }

        public RebarShapeDrivenAccessor GetShapeDrivenAccessor()
        {
            if (freeForm != null) throw new Exceptions.InvalidOperationException("The rebar is not shape driven.");
            return new RebarShapeDrivenAccessor(this);
        }

        /// <summary>The centre line of one bar position: the curves given, moved along the layout normal.</summary>
        public IList<Curve> GetTransformedCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius,
            MultiplanarOption multiplanarOption, int barPositionIndex)
        {
            if (freeForm != null) return freeForm[barPositionIndex].ToList();
            double step = Positions > 1 ? ArrayLength / (Positions - 1) : 0;
            XYZ move = (Normal ?? XYZ.Zero).Normalize() * (step * barPositionIndex * (BarsOnNormalSide ? 1 : -1));
            Transform t = Transform.CreateTranslation(move);
            return curves.Select(c => c.CreateTransformed(t)).ToList();
        }

        /// <summary>As Revit: the bar's curves where the first position stands (GetBarPositionTransform moves them to theirs).</summary>
        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius, MultiplanarOption multiplanarOption, int barPositionIndex)
            => freeForm != null ? freeForm[barPositionIndex].ToList() : curves.ToList();

        public void SetUnobscuredInView(View view, bool unobscured) { if (unobscured) this.unobscured.Add(view.Id); else this.unobscured.Remove(view.Id); }

        public bool IsUnobscuredInView(View view) => unobscured.Contains(view.Id);

        public void SetSolidInView(View3D view, bool solid) { if (solid) this.solid.Add(view.Id); else this.solid.Remove(view.Id); }

        public bool IsSolidInView(View3D view) => solid.Contains(view.Id);
    }

    public partial class RebarShapeDrivenAccessor
    {
        private readonly Rebar rebar;

        internal RebarShapeDrivenAccessor(Rebar rebar) { this.rebar = rebar; }

        public XYZ Normal => rebar.Normal;

        public void SetLayoutAsSingle() => Set(RebarLayoutRule.Single, 1, 0, 0, true, true, true);

        public void SetLayoutAsFixedNumber(int numberOfBarPositions, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
            => Set(RebarLayoutRule.FixedNumber, numberOfBarPositions, arrayLength, numberOfBarPositions > 1 ? arrayLength / (numberOfBarPositions - 1) : 0, barsOnNormalSide, includeFirstBar, includeLastBar);

        /// <summary>As Revit: the fewest positions, evenly spread over the length, whose spacing is no more than the maximum.</summary>
        public void SetLayoutAsMaximumSpacing(double spacing, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            if (spacing <= 0) throw new Exceptions.ArgumentException("The spacing must be positive.");
            int n = (int)Math.Ceiling(arrayLength / spacing - 1e-9) + 1;
            Set(RebarLayoutRule.MaximumSpacing, Math.Max(1, n), arrayLength, spacing, barsOnNormalSide, includeFirstBar, includeLastBar);
        }

        public void SetLayoutAsNumberWithSpacing(int numberOfBarPositions, double spacing, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
            => Set(RebarLayoutRule.NumberWithSpacing, numberOfBarPositions, spacing * (numberOfBarPositions - 1), spacing, barsOnNormalSide, includeFirstBar, includeLastBar);

        private void Set(RebarLayoutRule rule, int positions, double arrayLength, double spacing, bool normalSide, bool first, bool last)
        {
            rebar.Document?.AssertModifiable();
            rebar.LayoutRule = rule;
            rebar.Positions = positions;
            rebar.ArrayLength = arrayLength;
            rebar.MaxSpacing = spacing;
            rebar.BarsOnNormalSide = normalSide;
            for (int i = 0; i < positions; i++) rebar.Exclude(i, false);
            if (positions > 1) { rebar.Exclude(0, !first); rebar.Exclude(positions - 1, !last); }
        }
    }
}
