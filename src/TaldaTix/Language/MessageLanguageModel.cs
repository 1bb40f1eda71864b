/*
 * Holds display text for messages, logs and error reports as plain string properties grouped into
 * small classes, with MessageModel nesting TransactionMessageModel for its transaction text. None
 * of the classes compute, check or default anything, so every property, and the nested Transaction
 * object too, stays null until something assigns it.
 */
namespace TaldaTix.Language
{
    /// <summary>
    /// Strings for task log lines, one per property, kept in ordinal alphabetical order; a new
    /// entry can follow that order.
    /// </summary>
    public class TaskLogModel
    {
        public string AlignmentDirection { get; set; }
        public string AlsoFailed { get; set; }
        public string BooleanCut { get; set; }
        public string BooleanCutNoFace { get; set; }
        public string ClipBottomLoop { get; set; }
        public string ColumnHostDirectionInfo { get; set; }
        public string ColumnHostPoint { get; set; }
        public string CutFailed { get; set; }
        public string EmptyLayer { get; set; }
        public string ExtrusionFallback { get; set; }
        public string ExtrusionReturnedNull { get; set; }
        public string Failed { get; set; }
        public string GeometryShapeDetected { get; set; }
        public string GeometryShapeFailed { get; set; }
        public string Length { get; set; }
        public string MinimumPoint { get; set; }
        public string PointerIn { get; set; }
        public string Radius { get; set; }
    }

    /// <summary>
    /// The properties are used exactly as spelled, trailing underscores included; the order is
    /// ordinal, which is why the lowercase cu_m sorts after all the capitalised names.
    /// </summary>
    public class MeshEntityModel
    {
        public string Bending_Beam { get; set; }
        public string Connected { get; set; }
        public string Extrusion_analysis_api_ { get; set; }
        public string Flanged { get; set; }
        /// <summary>
        /// A string property that happens to be called Null; it is not the null value, and like the
        /// others it is itself null until set.
        /// </summary>
        public string Null { get; set; }
        public string Outline { get; set; }
        public string Side { get; set; }
        public string Spans { get; set; }
        public string Straight_ { get; set; }
        public string Up { get; set; }
        public string cu_m { get; set; }
    }

    /// <summary>
    /// Text for general messages; Transaction groups the transaction strings apart from the flat
    /// ones below it.
    /// </summary>
    public class MessageModel
    {
        /// <summary>
        /// This class does not create the nested object, so reading Transaction.Start throws a
        /// NullReferenceException unless a TransactionMessageModel has been assigned first.
        /// </summary>
        public TransactionMessageModel Transaction { get; set; }
        public string ClearTransaction { get; set; }
        public string ProgressComplete { get; set; }
        public string ProgressProcessing { get; set; }
        public string ExceptionPrefix { get; set; }
        public string ExternalEventName { get; set; }
        public string ClearColorFailed { get; set; }
    }

    public class TransactionMessageModel
    {
        public string Start { get; set; }
        public string ClearColor { get; set; }
    }

    /// <summary>
    /// Messages keyed by the name of the error code (TaldaTix.Models.RevitCommandErrorCode.RevitCommandErrorCode).
    /// </summary>
    public class RevitCommandErrorCodeModel
    {
        /// <summary>
        /// Ordinal order is kept here too: NO_TEKLA_FAMILIES_FOUND comes before NoElementFinded
        /// because upper-case letters sort first. The names mix casing styles and are read exactly
        /// as spelled.
        /// </summary>
        public string CHON_CUNG_CAP_THEP { get; set; }
        public string DA_TACH_THEP { get; set; }
        public string DONT_HAVE_ANY_AREA_REINFORCEMENT_TYPE { get; set; }
        public string DONT_HAVE_ANY_ELEMENTS { get; set; }
        public string DONT_HAVE_ANY_VIEW_SHEET { get; set; }
        public string GetElementFailed { get; set; }
        public string INVALID_DATA { get; set; }
        public string INVALID_LINE_STYLE { get; set; }
        public string INVALID_LOCATION { get; set; }
        public string INVALID_PARAMETER { get; set; }
        public string INVALID_REF_LOCATION { get; set; }
        public string INVALID_RULE { get; set; }
        public string KHONG_THE_CHON_THEP_THANH { get; set; }
        public string NO_TEKLA_FAMILIES_FOUND { get; set; }
        public string NoElementFinded { get; set; }
        public string ONLY_WORK_IN_2D { get; set; }
        public string ONLY_WORK_IN_3D { get; set; }
        public string ONLY_WORK_WITH_STRAIGHT_FRAME { get; set; }
        public string SELECT_CAD_DRAWING_BEFORE_RUN { get; set; }
        public string SELECT_ELEMENTS_BEFORE_RUN { get; set; }
        public string SELECT_FLOOR_BEFORE_RUN { get; set; }
        public string SELECT_REBAR_BEFORE_RUN { get; set; }
        public string SELECT_STRUCTURAL_COLUMN_BEFORE_RUN { get; set; }
        public string SELECT_VIEW_BEFORE_RUN { get; set; }
        public string SELECT_WALL_BEFORE_RUN { get; set; }
        public string USER_SELECTION_NOT_FOUND { get; set; }
    }

    /// <summary>
    /// Each of the last three classes holds one string of its own group.
    /// </summary>
    public class GeneralModel
    {
        public string CommanderTitle { get; set; }
    }

    public class CommonLogModel
    {
        public string Separator { get; set; }
    }

    public class CommonModel
    {
        public string kOperation { get; set; }
    }
}
