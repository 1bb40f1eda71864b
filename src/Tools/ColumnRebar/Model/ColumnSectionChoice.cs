using TaldaTix.Tools.RebarCanvas;

namespace TaldaTix.Tools.ColumnRebar.Model
{
    /// <summary>One row of "what section to add" in the add-section dialog. CG-only choices carry
    /// a <see cref="Describe"/> callback; the Wall choice has none and is built by the dialog.</summary>
    public class ColumnSectionChoice
    {
        public string Key { get; set; }
        public string Label { get; set; }
        public ColumnShape Shape { get; set; }
        public double SizeXMm { get; set; }
        public double SizeYMm { get; set; }
        public double CoverMm { get; set; }
        public int Count { get; set; }

        /// <summary>Builds the CG section to add, or null when inputs are invalid. Null for the Wall choice.</summary>
        public System.Func<ColumnCanvasSection> Describe { get; set; }

        /// <summary>Key of the tie set this choice belongs to; null for W-section (open-tie) choices, so they pair
        /// with each other and stay mutually exclusive — adding both a VH and a VU would double-tie the web.</summary>
        public string TieKey => Shape == ColumnShape.W || Shape == ColumnShape.Rectangle ? null : Key;
    }
}
