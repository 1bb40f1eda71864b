namespace TaldaTix.Language.Tool_Form
{
    /// <summary>
    /// Model for the Auto Join form.
    /// Contains the UI labels and text for the automatic element joining tool.
    /// </summary>
    public class AutoJoinFormModel
    {
        /// <summary>
        /// Form title
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Command button text
        /// </summary>
        public string CommandButton { get; set; }

        // ===== Toolbar =====
        public ToolbarModel Toolbar { get; set; }

        // ===== Data Grid =====
        public DataGridModel DataGrid { get; set; }

        // ===== Empty State =====
        public EmptyStateModel EmptyState { get; set; }

        // ===== Info Panel =====
        public InfoPanelModel InfoPanel { get; set; }

        // ===== Statistics =====
        public StatisticsModel Statistics { get; set; }

        // ===== Button texts =====
        public string Cancel { get; set; }

        // ===== Stat labels =====
        public string StatProcessed { get; set; }
        public string StatJoined { get; set; }
        public string StatUnjoined { get; set; }
        public string StatFailed { get; set; }
        public string StatSkipped { get; set; }
        public string StatTime { get; set; }

        // ===== Tooltips / misc =====
        public string RulesTip { get; set; }
        public string ErrorsTitle { get; set; }
    }

    /// <summary>
    /// Toolbar labels.
    /// </summary>
    public class ToolbarModel
    {
        public string AddRule { get; set; }
        public string LoadRules { get; set; }
        public string SaveRules { get; set; }
        public string ClearAll { get; set; }
        public string TotalRules { get; set; }
    }
}
