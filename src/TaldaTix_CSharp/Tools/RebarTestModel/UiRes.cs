/*
 * Holds the fixed English text of the rebar test model command: the dialog title and status
 * messages, the names of the materials and types it creates, the transaction name and one label
 * per test case. Every member is a compile-time constant in one of two nested classes. Many
 * strings are fragments with spaces or a colon at their edges, so they can be joined directly to
 * counts, numbers or names. Changing that spacing changes the joined text.
 */
namespace TaldaTix.Tools.RebarTestModel;

/// <summary>界面文字：测试模型生成命令所用的标签与提示</summary>
internal static class UiRes
{
    /// <summary>
    /// Text not tied to one test case: the message shown when no plan view is active, the dialog
    /// title and the number formats.
    /// </summary>
    internal static class Common
    {
        public const string MSG_NO_ACTIVE_PLAN_VIEW = "Open a floor plan (or add a level) before generating the test model.";
        /// <summary>
        /// Ends with a space, so a count appended after it stays separated.
        /// </summary>
        public const string FMT_GENERATE_PREFIX = "Created ";
        /// <summary>
        /// .NET custom numeric format that shows at most two decimals and drops trailing zeros, for
        /// example 2.5 gives "2.5", 3.0 gives "3" and 1.236 gives "1.24".
        /// </summary>
        public const string FMT_DECIMAL_OPTIONAL = "0.##";
        public const string DLG_TITLE_INFO = "Rebar test model";
    }

    /// <summary>
    /// Names of what the command creates, the pieces of its result message and the labels of the
    /// test cases.
    /// </summary>
    internal static class GenerateRebarTestModel
    {
        /// <summary>
        /// The created materials, levels, lines and types all start with "RebarTest", which marks
        /// them as this command's elements within the project.
        /// </summary>
        public const string MAT_CONCRETE = "RebarTest_Concrete";
        public const string TYPE_RC200 = "RebarTest_RC200";
        public const string MAT_SECONDARY = "RebarTest_Screed";
        /// <summary>
        /// Material class for the screed material named above.
        /// </summary>
        public const string MAT_SECONDARY_CLASS = "Masonry";
        public const string TYPE_FLOOR = "RebarTest_Slab200";
        public const string TYPE_FLOOR_2 = "RebarTest_Slab250_Screed";
        public const string TYPE_FOUNDATION = "RebarTest_Footing";
        /// <summary>
        /// Unlike the other type names, the beam and wall names end with a space, so they act as
        /// prefixes with more text appended.
        /// </summary>
        public const string TYPE_BEAM = "RebarTest_Beam ";
        public const string TYPE_WALL = "RebarTest_Wall ";
        public const string TXN_CREATE_PHYSICAL = "Create rebar test model";
        public const string ERR_MODEL_CREATE_FAILED = "The wall and floor types of the test model could not be created.";
        /// <summary>
        /// Ends with ": ", so the name of the missing family follows on the same line.
        /// </summary>
        public const string ERR_FAMILY_NOT_LOADED = "Not loaded: ";
        public const string ERR_NO_BASE_TYPE = "The project has no basic wall type or floor type to build the test model from.";
        /// <summary>
        /// Joins two counts: a space on each side keeps them separate.
        /// </summary>
        public const string FMT_GENERATE_PARTIAL_MIDDLE = " of ";
        /// <summary>
        /// Starts with a space after a count and ends with a space before the X value.
        /// </summary>
        public const string MSG_FORMAT_ORIGIN = " test cases at X = ";
        public const string MSG_FORMAT_M = " m.";
        public const string MSG_REBAR_WARNING_SUFFIX = "Cases that could not be built are listed below.";
        /// <summary>
        /// Begins with a colon, so it follows a case label directly.
        /// </summary>
        public const string MSG_CREATE_NULL = ": nothing was created";
        public const string MSG_CREATE_EXCEPTION = ": ";
        /// <summary>
        /// Prefix placed before a case label; it ends in a space so the label follows.
        /// </summary>
        public const string LINE_TAG_PREFIX = "RebarTest: ";
        public const string LEVEL_PREFIX = "RebarTest +";

        /// <summary>
        /// Curved and arc wall cases.
        /// </summary>
        public const string TC_WALL_CURVE_ID = "Curved wall";
        public const string TC_WALL_CURVE_SHARP = "Curved wall, small radius";
        public const string TC_WALL_CURVE_COMPOUND = "Curved wall joined to a straight wall";
        public const string TC_WALL_CURVE_POLY = "Wall chain along an arc";
        public const string TC_WALL_CURVE_LOC = "Curved wall on its exterior face";
        public const string TC_WALL_CURVE_SHAPE = "Curved wall, flipped";
        public const string TC_WALL_ARC = "Half-circle wall";
        public const string TC_WALL_ARC_LINE = "Straight wall into an arc wall";
        public const string TC_WALL_ARC_ARC = "Two arc walls (S curve)";
        public const string TC_WALL_ARC_COMPOUND = "Straight, arc and straight walls";

        /// <summary>
        /// Ten location-line cases: the first six cover each location line, and 07 to 10 repeat
        /// four of them with the wall flipped.
        /// </summary>
        public const string TC_WALL_LOCATION_LINE_01 = "Location line: wall centerline";
        public const string TC_WALL_LOCATION_LINE_02 = "Location line: core centerline";
        public const string TC_WALL_LOCATION_LINE_03 = "Location line: finish face exterior";
        public const string TC_WALL_LOCATION_LINE_04 = "Location line: finish face interior";
        public const string TC_WALL_LOCATION_LINE_05 = "Location line: core face exterior";
        public const string TC_WALL_LOCATION_LINE_06 = "Location line: core face interior";
        public const string TC_WALL_LOCATION_LINE_07 = "Location line: wall centerline, flipped";
        public const string TC_WALL_LOCATION_LINE_08 = "Location line: finish face exterior, flipped";
        public const string TC_WALL_LOCATION_LINE_09 = "Location line: finish face interior, flipped";
        public const string TC_WALL_LOCATION_LINE_10 = "Location line: core face exterior, flipped";

        public const string TC_FRAMING_STRAIGHT = "Beam";
        public const string TC_FRAMING_SKEWED = "Beam at 30°";
        public const string TC_FRAMING_ARC = "Curved beam";
        public const string TC_BEAM_SLOPED = "Sloped beam";
        public const string TC_BEAM_RAISED = "Beam between levels";
        public const string TC_WALL_STRAIGHT = "Wall";
        public const string TC_WALL_CROSS = "Wall with a cross wall";
        public const string TC_WALL_DOOR_WINDOW = "Wall with a door and a window";
        public const string TC_SLAB_RECT = "Rectangular slab";
        public const string TC_SLAB_OPENINGS = "L-shaped slab with openings";
        public const string TC_SLAB_SLOPED = "Sloped slab";
        public const string TC_SLAB_SHAPED = "Square slab";
        public const string TC_SLAB_SPLIT = "Slab in two parts";
        public const string TC_SLAB_FRAMED_OPENING = "Slab with an opening";
        public const string TC_SLAB_SLOPED_SHAPED = "Sloped square slab";
        public const string TC_SLAB_NON_STRUCTURAL = "Non-structural slab";
        public const string TC_SLAB_ROTATED_OPENING = "Slab with a rotated opening";
        public const string TC_SLAB_STACKED = "Stacked slabs with shafts";
        public const string TC_SLAB_NOTCHED = "Slab with a notched edge";
        public const string TC_SLAB_STEPPED = "Stepped slab";
        public const string TC_SLAB_EDGE_BEAM = "Slab with an edge beam";
        public const string TC_SLAB_JOINED_BEAM = "Slab joined to a beam";
        public const string TC_SLAB_PARAPET = "Slab with a parapet wall";
        public const string TC_SLAB_BESIDE_WALL = "Slab beside a wall";
        public const string TC_SHAPE_SLAB_POINT = "Slab with a raised point";
        public const string TC_SHAPE_SLAB_ARC = "Arc-edged slab with a lowered point";
        public const string TC_INTERIOR_FLOOR_1 = "Floor on the level above";
        public const string TC_INTERIOR_FLOOR_2 = "Floor two levels up";
        public const string TC_INTERIOR_FLOOR_LAYERED = "Floor with a screed layer";
        /// <summary>
        /// Ends with a space, so text appended after it stays separated.
        /// </summary>
        public const string TC_HOST_FAMILY = "Family case ";
        public const string TC_HOST_FAMILY_ROTATED = "Family case 2, rotated";
        public const string TC_HOST_FAMILY_TRENCH = "Family case 2 with a trench";
        public const string TC_HOST_FAMILY_GROUP = "Footings with a tie beam";
        public const string TC_HOST_WALL_FOUNDATION = "Wall foundation";
        public const string TC_HOST_WALL_FOUNDATION_CORNER = "Wall foundations at a corner";
        public const string TC_HOST_WALL_FOUNDATION_DIAGONAL = "Diagonal wall foundation";
        public const string TC_HOST_FOUNDATION_WALL_FOOTING = "Footing under a foundation wall";
        public const string TC_HOST_FOUNDATION_SLAB = "Foundation slab";
        public const string TC_HOST_FOUNDATION_SLAB_OPENING = "Foundation slab with an opening";
        public const string TC_HOST_FOUNDATION_SLAB_L = "L-shaped foundation slab";
        public const string TC_HOST_FOUNDATION_SLAB_FOUR = "Foundation slab with four pile caps";
        public const string TC_HOST_FOUNDATION_SLAB_CENTER = "Foundation slab with a center pad";
        public const string TC_HOST_FOUNDATION_SLAB_EDGE = "Foundation slab with edge pads";
        public const string TC_OPENING_RECT = "Slab with a rectangular shaft";
        public const string TC_OPENING_LINE = "Slab with a square shaft";
        public const string TC_OPENING_POLY = "Slab with an L-shaped shaft";
        public const string TC_OPENING_OCTAGON = "Slab with an octagonal shaft";
        /// <summary>
        /// Ends with a space, so the span text follows.
        /// </summary>
        public const string TC_ADVANCED_SPANS = "Beam over columns, spans ";
    }
}
