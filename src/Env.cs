/*
 * Collects constant strings that the add-in's start-up uses. They include the language code
 * compared with the settings, the resource names of the two embedded language files, ribbon texts,
 * split button names and help links. Every member is const, and each help link is joined to the
 * private Site base at compile time. Changing Site therefore moves every link at once.
 */
namespace TaldaTix
{
    /// <summary>
    /// Names that the add-in's start-up uses: the ribbon tab, panels and buttons that are not translated,
    /// the embedded language files, the split buttons and the help links.
    /// </summary>
    public static class Env
    {
        private const string Site = "https://taldatix.example";

        // language
        public const string EN = "en";
        /// <summary>
        /// Embedded resource names follow the default namespace, the folder path joined by dots and
        /// the file name. A moved or renamed language file needs its string updated here to match.
        /// </summary>
        public const string EN_language_path = "TaldaTix.Resources.Languages.en.json";
        public const string VI_language_path = "TaldaTix.Resources.Languages.vi.json";

        // ribbon tab, panels and buttons
        public const string TaldaTix = "TaldaTix";
        /// <summary>
        /// Render and RenderButtonTitle hold the same value but are separate constants, so either
        /// can change alone.
        /// </summary>
        public const string Render = "Render";
        public const string RenderButtonTitle = "Render";
        public const string McpConnectorButtonTitle = "AI Connector";
        public const string McpConnectorButtonInstruct = "Connect an AI assistant to Revit through the MCP Connector";
        public const string McpConnectorPanel = "MCP Connector";
        public const string FamilyHubPanel = "Family Hub";

        // split buttons
        public const string ColorBtnSplit = "ColorSplitButton";
        public const string FrameSplitButton = "FrameSplitButton";
        public const string ColumnSplitButton = "ColumnSplitButton";
        public const string FoundationSplitButton = "FoundationSplitButton";
        public const string RebarImageButton = "RebarImageButton";

        // help links
        public const string License = Site + "/license";
        /// <summary>
        /// Every link except License sits under the docs path. TaldaTixHelperLink is the docs path
        /// itself.
        /// </summary>
        public const string AutoJoinLink = Site + "/docs/auto-join";
        public const string AssignTextNoteLink = Site + "/docs/assign-text-note";
        public const string ColorBtnLink = Site + "/docs/color";
        public const string DuplicateViewLink = Site + "/docs/duplicate-view";
        public const string DivideFloorLink = Site + "/docs/divide-floor";
        public const string FormWorkLink = Site + "/docs/formwork";
        public const string TaldaTixHelperLink = Site + "/docs";
        public const string AdvanceRebarHelper = Site + "/docs/advanced-rebar";
        public const string RebarShapeLink = Site + "/docs/rebar-shape";
        public const string RebarImageLink = Site + "/docs/rebar-image";
    }
}
