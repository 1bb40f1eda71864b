/*
 * Supplies fallback English texts for the framing rebar form as compile-time constants. They cover
 * the section, side bar and flange labels, the advanced and common mode switches, and four
 * messages for a beam that cannot be reinforced. There is no state and there are no methods. Each
 * caller keeps a copy of a value from its own build.
 */
namespace TaldaTix.Language.Tool_Form
{
    /// <summary>
    /// Default texts of the framing rebar form, used where the language file gives none.
    /// </summary>
    public static class LanguageNotRelated
    {
        public const string RBS4_FramingRebarLanguageView_Section = "Section";
        public const string RBS4_FramingRebarLanguageView_SideBarsPerFace = "Side bars per face";
        public const string RBS4_FramingRebarLanguageView_FlangeRebar = "Flange rebar";
        /// <summary>
        /// FlangeHint limits the flange inputs to beams with a T or L section; other sections
        /// ignore them.
        /// </summary>
        public const string RBS4_FramingRebarLanguageView_FlangeHint = "Used only when the beam has a flange (T or L section).";
        public const string RBS4_FramingRebarLanguageView_FlangeBars = "Flange bars";
        public const string RBS4_FramingRebarLanguageView_FlangeBarsPerOutstand = "Bars per outstand";
        public const string RBS4_FramingRebarLanguageView_FlangeTies = "Flange ties";
        /// <summary>
        /// The label states millimetres, so the spacing typed beside it is read in mm.
        /// </summary>
        public const string RBS4_FramingRebarLanguageView_FlangeTieSpacing = "Flange tie spacing (mm)";
        public const string RBS4_FramingRebarLanguageView_AdvancedTitle = "Advanced Framing Rebar";
        public const string RBS4_FramingRebarLanguageView_UseAdvanced = "Use advanced";
        public const string RBS4_FramingRebarLanguageView_UseCommon = "Use common";
        /// <summary>
        /// These four messages name the rejection cases: the element cannot host rebar, it has no
        /// solid geometry, its section shape is unsupported, or the section is too small for the
        /// cover and bars.
        /// </summary>
        public const string RBS4_FramingRebarLanguageView_NotRebarHost = "The selected element cannot host rebar.";
        public const string RBS4_FramingRebarLanguageView_NoGeometry = "The beam has no solid geometry.";
        public const string RBS4_FramingRebarLanguageView_UnsupportedShape = "The beam section is not supported.";
        public const string RBS4_FramingRebarLanguageView_TooSmall = "The beam section is too small for the cover and bars.";
    }
}
