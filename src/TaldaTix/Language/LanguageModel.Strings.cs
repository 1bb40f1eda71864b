/*
 * Fixed English texts for the Quick Sheet window and for shared buttons and messages. Each is a
 * static method returning a literal, so callers need no LanguageModel instance.
 */
namespace TaldaTix.Language
{
    public partial class LanguageModel
    {
        /// <summary>
        /// Ends in a colon and a space, so an error's own text can be appended directly.
        /// </summary>
        public static string lla() => "Error: ";
        public static string lld() => "Quick Sheet";
        public static string lle() => "Available views";
        public static string llf() => "Selected views";
        public static string llg() => "Search views...";
        public static string llh() => "Title block";
        public static string lli() => "Viewport type";
        public static string llj() => "Allow duplicates";
        public static string llk() => "Create sheets";
        public static string lll() => "Add";
        public static string llm() => "Add all";
        public static string lln() => "Remove";
        /// <summary>
        /// Holds no number of its own and reads only after a count, as in "3 views selected".
        /// </summary>
        public static string llp() => "views selected";
        public static string llq() => "On sheet";
        public static string llr() => "Needs duplicate";
        public static string llu() => "Select at least one view.";
        public static string llv() => "Select a title block.";
        public static string llw() => "No title block was found in the project.";
        public static string llx() => "Default";
        public static string llz() => "Quick Sheet is not ready. Please open it again.";
        public static string lod() => "Remove all";
        public static string lok() => "Family and Type";
        public static string lpb() => "Cancel";
    }
}
