/*
 * Holds the ribbon's display text as a two-level tree: RibbonPanelModel has one property per
 * panel, and each panel model has a standalone Name plus ...Name and ...Instruct string pairs for
 * its entries. Reading an entry goes through its panel property first, so a panel that was never
 * assigned leaves every entry under it unreachable, and a direct read such as
 * StructuralPanel.ColumnRebarName then throws a NullReferenceException. No class here checks or
 * defaults a value.
 */
namespace TaldaTix.Language
{
    /// <summary>
    /// Root of the tree; none of its nine panel properties is created here.
    /// </summary>
    public class RibbonPanelModel
    {
        /// <summary>
        /// Each panel property is set and read on its own; assigning one never fills another.
        /// </summary>
        public ExportPanelModel ExportPanel { get; set; }
        public SupportPanelModel SupportPanel { get; set; }
        public SheetPanelModel SheetPanel { get; set; }
        public ArchitecturePanelModel ArchitecturePanel { get; set; }
        public StructuralPanelModel StructuralPanel { get; set; }
        public ModelingPanelModel ModelingPanel { get; set; }
        public FamilyHubPanelModel FamilyHubPanel { get; set; }
        public SitePanelModel SitePanel { get; set; }
        public AboutUsPanelModel AboutUsPanel { get; set; }
    }

    /// <summary>
    /// Besides the standalone Name, entries appear as an ...Name and ...Instruct pair; this panel
    /// has one such pair.
    /// </summary>
    public class ExportPanelModel
    {
        public string Name { get; set; }
        public string ExportName { get; set; }
        public string ExportInstruct { get; set; }
    }

    public class SupportPanelModel
    {
        public string Name { get; set; }
        /// <summary>
        /// The pattern is kept strictly here: each of the ten entries, from AutoJoin to ClearColor,
        /// has its ...Name directly followed by its ...Instruct.
        /// </summary>
        public string AutoJoinName { get; set; }
        public string AutoJoinInstruct { get; set; }
        public string SearchElementName { get; set; }
        public string SearchElementInstruct { get; set; }
        public string UnhideElementsName { get; set; }
        public string UnhideElementsInstruct { get; set; }
        public string HighLightWarningName { get; set; }
        public string HighLightWarningInstruct { get; set; }
        public string LocationByGridName { get; set; }
        public string LocationByGridInstruct { get; set; }
        public string AssignTextNoteName { get; set; }
        public string AssignTextNoteInstruct { get; set; }
        public string CopyParameterName { get; set; }
        public string CopyParameterInstruct { get; set; }
        public string ColorByParameterName { get; set; }
        public string ColorByParameterInstruct { get; set; }
        public string ColorByCategoryName { get; set; }
        public string ColorByCategoryInstruct { get; set; }
        public string ClearColorName { get; set; }
        public string ClearColorInstruct { get; set; }
    }

    public class SheetPanelModel
    {
        public string Name { get; set; }
        /// <summary>
        /// Three pairs, each ...Name followed by its ...Instruct, in the same layout as the other
        /// panels.
        /// </summary>
        public string DuplicateSheetName { get; set; }
        public string DuplicateSheetInstruct { get; set; }
        public string QuickSheetName { get; set; }
        public string QuickSheetInstruct { get; set; }
        public string DuplicateViewName { get; set; }
        public string DuplicateViewInstruct { get; set; }
    }

    public class ArchitecturePanelModel
    {
        public string Name { get; set; }
        public string WallPlasterName { get; set; }
        public string WallPlasterInstruct { get; set; }
        /// <summary>
        /// Unlike WallPlaster and DivideFloor, this entry has only a Name string; there is no
        /// FloorPlasterInstruct property to read.
        /// </summary>
        public string FloorPlasterName { get; set; }
        public string DivideFloorName { get; set; }
        public string DivideFloorInstruct { get; set; }
    }

    /// <summary>
    /// Thirteen Name and Instruct pairs follow the standalone Name, the most of any panel model.
    /// </summary>
    public class StructuralPanelModel
    {
        public string Name { get; set; }
        public string FormworkAreaName { get; set; }
        public string FormworkAreaInstruct { get; set; }
        public string FramingRebarName { get; set; }
        public string FramingRebarInstruct { get; set; }
        /// <summary>
        /// The advanced framing and column entries are pairs of their own, each placed right after
        /// the plain entry that shares its suffix.
        /// </summary>
        public string AdvancedFramingRebarName { get; set; }
        public string AdvancedFramingRebarInstruct { get; set; }
        public string ColumnRebarName { get; set; }
        public string ColumnRebarInstruct { get; set; }
        public string AdvancedColumnRebarName { get; set; }
        public string AdvancedColumnRebarInstruct { get; set; }
        public string FloorRebarName { get; set; }
        public string FloorRebarInstruct { get; set; }
        public string WallRebarName { get; set; }
        public string WallRebarInstruct { get; set; }
        public string FoundationRebarName { get; set; }
        public string FoundationRebarInstruct { get; set; }
        public string PileRebarName { get; set; }
        public string PileRebarInstruct { get; set; }
        public string OpeningRebarName { get; set; }
        public string OpeningRebarInstruct { get; set; }
        public string RebarShapeName { get; set; }
        public string RebarShapeInstruct { get; set; }
        public string RebarImageName { get; set; }
        public string RebarImageInstruct { get; set; }
        public string DeleteImageName { get; set; }
        public string DeleteImageInstruct { get; set; }
    }

    /// <summary>
    /// Three pairs; the layout matches the other panel models, so a new entry goes in as a ...Name
    /// then ...Instruct pair.
    /// </summary>
    public class ModelingPanelModel
    {
        public string Name { get; set; }
        public string CadToLineName { get; set; }
        public string CadToLineInstruct { get; set; }
        public string FloorFromLineName { get; set; }
        public string FloorFromLineInstruct { get; set; }
        public string ColumnFromLineName { get; set; }
        public string ColumnFromLineInstruct { get; set; }
    }

    /// <summary>
    /// Carries a single pair under its standalone Name.
    /// </summary>
    public class FamilyHubPanelModel
    {
        public string Name { get; set; }
        public string FamilyHubName { get; set; }
        public string FamilyHubInstruct { get; set; }
    }

    /// <summary>
    /// One pair, as in FamilyHubPanelModel.
    /// </summary>
    public class SitePanelModel
    {
        public string Name { get; set; }
        public string BuildingGeneratorName { get; set; }
        public string BuildingGeneratorInstruct { get; set; }
    }

    /// <summary>
    /// Four pairs, the last panel group the root refers to, through AboutUsPanel.
    /// </summary>
    public class AboutUsPanelModel
    {
        public string Name { get; set; }
        public string ManageLicenseName { get; set; }
        public string ManageLicenseInstruct { get; set; }
        public string LanguageName { get; set; }
        public string LanguageInstruct { get; set; }
        public string CommunityName { get; set; }
        public string CommunityInstruct { get; set; }
        public string LoginName { get; set; }
        public string LoginInstruct { get; set; }
    }
}
