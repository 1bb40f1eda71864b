namespace TaldaTix.Models.RevitCommandErrorCode
{
    /// <summary>
    /// The errors a command reports; the message of each is the string of the same name in
    /// LanguageModel.Instance.RevitCommandErrorCode.
    /// </summary>
    public enum RevitCommandErrorCode
    {
        NONE,
        DONT_HAVE_ANY_AREA_REINFORCEMENT_TYPE,
        DONT_HAVE_ANY_ELEMENTS,
        DONT_HAVE_ANY_VIEW_SHEET,
        GetElementFailed,
        INVALID_DATA,
        INVALID_LINE_STYLE,
        INVALID_LOCATION,
        INVALID_PARAMETER,
        INVALID_REF_LOCATION,
        INVALID_RULE,
        KHONG_THE_CHON_THEP_THANH,
        NO_TEKLA_FAMILIES_FOUND,
        NoElementFinded,
        ONLY_WORK_IN_2D,
        ONLY_WORK_IN_3D,
        SELECT_CAD_DRAWING_BEFORE_RUN,
        SELECT_ELEMENTS_BEFORE_RUN,
        SELECT_FLOOR_BEFORE_RUN,
        SELECT_REBAR_BEFORE_RUN,
        SELECT_STRUCTURAL_COLUMN_BEFORE_RUN,
        SELECT_VIEW_BEFORE_RUN,
        SELECT_WALL_BEFORE_RUN,
        USER_SELECTION_NOT_FOUND
    }
}
