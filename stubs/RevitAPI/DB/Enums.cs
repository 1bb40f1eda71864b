// Stand-in for Autodesk Revit's API (Autodesk.Revit.DB enums): the values the project names.
// The numbers are the stand-in's own; only their being distinct matters here.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Revit's BuiltInCategory has far more members than this stub, so parsing or naming any other
    /// Revit category fails to compile or throws here.
    /// </summary>
    public enum BuiltInCategory : long
    {
        INVALID = -1,
        OST_Walls = -2000011, OST_Windows = -2000014, OST_Doors = -2000023, OST_Floors = -2000032,
        OST_Roofs = -2000035, OST_Ceilings = -2000038, OST_Stairs = -2000120, OST_GenericModel = -2000151,
        OST_Rooms = -2000160, OST_CurtainWallPanels = -2000170, OST_Ramps = -2000180, OST_TitleBlocks = -2000280,
        OST_TextNotes = -2000300, OST_ShaftOpening = -2000996, OST_StructuralFoundation = -2001300,
        OST_StructuralFraming = -2001320, OST_StructuralColumns = -2001330, OST_SpecialityEquipment = -2001350,
        OST_Rebar = -2009000, OST_AreaRein = -2009003, OST_RebarTags = -2009010, OST_RebarInAnnotativeFamily = -2009020,
        OST_BoundaryConditions = -2009030, OST_Lines = -2000051, OST_Grids = -2000220, OST_Levels = -2000240,
        OST_Sheets = -2003100, OST_Viewports = -2000510, OST_Views = -2000279
    }

    /// <summary>
    /// Like the categories, this stub declares only a small subset of Revit's BuiltInParameter
    /// members, so code naming any other parameter will not compile against it.
    /// </summary>
    public enum BuiltInParameter : long
    {
        INVALID = -1,
        ALL_MODEL_INSTANCE_COMMENTS = -1010106, CLEAR_COVER_BOTTOM = -1018902, CLEAR_COVER_EXTERIOR = -1018903,
        CLEAR_COVER_INTERIOR = -1018904, CLEAR_COVER_OTHER = -1018905, CLEAR_COVER_TOP = -1018906,
        END_EXTENSION = -1013540, FAMILY_LEVEL_PARAM = -1001352, FLOOR_ATTR_DEFAULT_THICKNESS_PARAM = -1001100,
        FAMILY_BASE_LEVEL_PARAM = -1001351, FAMILY_BASE_LEVEL_OFFSET_PARAM = -1001353, FAMILY_TOP_LEVEL_PARAM = -1001354, FAMILY_TOP_LEVEL_OFFSET_PARAM = -1001355,
        FLOOR_HEIGHTABOVELEVEL_PARAM = -1001107, FLOOR_PARAM_IS_STRUCTURAL = -1001120, INSTANCE_SILL_HEIGHT_PARAM = -1001364,
        LEADER_OFFSET_SHEET = -1005500, REBAR_ELEM_LAYOUT_RULE_PARAM = -1018307, REBAR_ELEM_ROUND_OR_SQUARE = -1018308, REBAR_ELEM_HOOK_STYLE = -1018306,
        REBAR_NUMBER = -1018309, REBAR_SHAPE_IMAGE = -1018310,
        REBAR_SYSTEM_ACTIVE_BOTTOM_DIR_1 = -1018400, REBAR_SYSTEM_ACTIVE_BOTTOM_DIR_2 = -1018401,
        REBAR_SYSTEM_ACTIVE_TOP_DIR_1 = -1018402, REBAR_SYSTEM_ACTIVE_TOP_DIR_2 = -1018403,
        REBAR_SYSTEM_BAR_TYPE_BOTTOM_DIR_1 = -1018410, REBAR_SYSTEM_BAR_TYPE_BOTTOM_DIR_2 = -1018411,
        REBAR_SYSTEM_BAR_TYPE_TOP_DIR_1 = -1018412, REBAR_SYSTEM_BAR_TYPE_TOP_DIR_2 = -1018413,
        REBAR_SYSTEM_SPACING_BOTTOM_DIR_1 = -1018420, REBAR_SYSTEM_SPACING_BOTTOM_DIR_2 = -1018421,
        REBAR_SYSTEM_SPACING_TOP_DIR_1 = -1018422, REBAR_SYSTEM_SPACING_TOP_DIR_2 = -1018423,
        ROOM_AREA = -1006902, ROOM_DEPARTMENT = -1006903, ROOM_NAME = -1006904, START_EXTENSION = -1013541,
        STRUCTURAL_BEAM_END0_ELEVATION = -1013552, STRUCTURAL_BEAM_END1_ELEVATION = -1013553,
        STRUCTURAL_BEND_DIR_ANGLE = -1013560, TEXT_BACKGROUND = -1011000, WALL_ATTR_WIDTH_PARAM = -1002106,
        WALL_BASE_OFFSET = -1001108, WALL_HEIGHT_TYPE = -1001109, WALL_STRUCTURAL_SIGNIFICANT = -1001110,
        WALL_TOP_OFFSET = -1001111, Y_JUSTIFICATION = -1013570, Y_OFFSET_VALUE = -1013571,
        WALL_KEY_REF_PARAM = -1001112, STRUCTURAL_MATERIAL_PARAM = -1001113,
        Z_JUSTIFICATION = -1013572, Z_OFFSET_VALUE = -1013573,
        ELEM_TYPE_PARAM = -1002052, SYMBOL_NAME_PARAM = -1002001, ALL_MODEL_TYPE_NAME = -1002002
    }

    public enum ViewType
    {
        Undefined, FloorPlan, EngineeringPlan, AreaPlan, CeilingPlan, Elevation, Section, Detail, ThreeD,
        Schedule, DraftingView, DrawingSheet, Legend, Report, ProjectBrowser, SystemBrowser, CostReport,
        LoadsReport, PresureLossReport, ColumnSchedule, PanelSchedule, Walkthrough, Rendering, SystemsAnalysisReport, Internal
    }

    public enum StorageType { None, Integer, Double, String, ElementId }

    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Pending, Error, Proceed }

    public enum ViewDetailLevel { Undefined, Coarse, Medium, Fine }
}
