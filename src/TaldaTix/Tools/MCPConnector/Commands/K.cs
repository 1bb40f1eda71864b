/*
 * Holds the text used by the view-capture command as string constants in nested classes: request
 * and result keys, file and image details, and the pieces of its messages. The messages are split
 * into fragments that leave room for names or values between them. Several values repeat across
 * classes and members.
 */
namespace TaldaTix.Tools.MCPConnector.Commands
{
    /// <summary>
    /// The capture command's request keys, result keys and messages.
    /// </summary>
    internal static class K
    {
        /// <summary>
        /// Result key under which the captured image is returned.
        /// </summary>
        internal static class C009 { public const string A1 = "image"; }
        internal static class C028 { public const string A2 = "."; public const string A3 = " ("; }
        /// <summary>
        /// Same text as the success key of the command result dictionary.
        /// </summary>
        internal static class C042 { public const string A4 = "success"; }

        /// <summary>
        /// Mode keys (view, sheet, target), the temporary file prefix, and the messages for each
        /// capture path.
        /// </summary>
        internal static class C072
        {
            /// <summary>
            /// The modes are "view", "sheet" and "target", as the unknown-mode message lists them.
            /// </summary>
            public const string A1 = "mode";
            public const string A2 = "view";
            public const string A3 = "size";
            public const string A4 = "TaldaTixCapture_";
            public const string A5 = "sheet";
            public const string A6 = "target";
            /// <summary>
            /// Ends in an opening quote, and C074.A1 closes it with the list of modes.
            /// </summary>
            public const string A7 = "Unknown mode '";
            public const string A8 = "Failed to capture the view: ";
            public const string A9 = "No active view.";
            public const string A10 = "The active view '";
            public const string A11 = "' (";
            public const string A12 = ") cannot be exported as an image.";
            public const string A13 = "message";
            public const string A14 = "Captured the active view '";
            public const string A15 = "'.";
            /// <summary>
            /// Sent when sheet mode is asked for without a name; a sheet number, a sheet name or a
            /// view name is accepted.
            /// </summary>
            public const string A16 = "Missing 'sheet': give a sheet number, a sheet name or a view name.";
            public const string A17 = "'";
            public const string A18 = ")";
            public const string A19 = "Captured '";
            public const string A20 = "'.";
            /// <summary>
            /// A21 and A32 hold the same key.
            /// </summary>
            public const string A21 = "elementIds";
            public const string A22 = "iso";
            public const string A23 = "shaded";
            public const string A24 = "The document has no 3D view type.";
            public const string A25 = "MCP capture view";
            public const string A26 = "isolate";
            public const string A27 = "Unknown";
            /// <summary>
            /// Prefix for the name of the 3D view made for a target capture.
            /// </summary>
            public const string A28 = "Temporary 3D view: ";
            public const string A30 = "ThreeD";
            public const string A32 = "elementIds";
            public const string A33 = "isolated";
            public const string A35 = "Captured ";
            public const string A36 = " elements from the ";
            public const string A37 = " direction.";
            public const string A38 = "The image export wrote no file.";
            public const string A39 = "viewId";
            /// <summary>
            /// Fragments for a name that several views match, for a near miss with suggestions, and
            /// for no match at all.
            /// </summary>
            public const string A40 = "placedViews";
            public const string A41 = "Several views match '";
            public const string A42 = "': ";
            public const string A43 = "No view is named '";
            public const string A44 = "'. Did you mean: ";
            public const string A46 = "No sheet or view named '";
            public const string A47 = "' was found.";
        }

        internal static class C073 { public const string A1 = "N"; }
        internal static class C074 { public const string A1 = "'. Use view, sheet or target."; }
        internal static class C075 { public const string A1 = "durationMs"; }

        /// <summary>
        /// Messages for target captures: bad or missing ids, unknown direction or style, and
        /// elements with nothing to frame.
        /// </summary>
        internal static class C076
        {
            public const string A1 = "No valid element ids: give 'elementIds' to capture.";
            public const string A2 = "Unknown direction '";
            /// <summary>
            /// Followed by the accepted values, which C078's comma separator can join.
            /// </summary>
            public const string A3 = "'. Available: ";
            public const string A4 = "Unknown style '";
            public const string A5 = "The elements have no bounding box to frame.";
        }

        internal static class C077 { public const string A1 = "direction"; public const string A2 = "style"; }
        internal static class C078 { public const string A1 = ", "; }
        internal static class C079 { public const string A1 = "elementCount"; }
        internal static class C080 { public const string A1 = "categories"; }
        internal static class C081 { public const string A1 = "capture"; }
        /// <summary>
        /// The two file extensions; only JPEG has a mime type here.
        /// </summary>
        internal static class C082 { public const string A1 = ".png"; }
        internal static class C083 { public const string A1 = ".jpg"; }
        internal static class C084 { public const string A1 = "mimeType"; public const string A2 = "image/jpeg"; }
        internal static class C085 { public const string A1 = "width"; public const string A2 = "height"; }
        internal static class C086 { public const string A1 = "viewType"; }
        /// <summary>
        /// Scale is written with the "1:" prefix, e.g. 100 becomes "1:100".
        /// </summary>
        internal static class C087 { public const string A1 = "scale"; public const string A2 = "1:"; }
        internal static class C088 { public const string A1 = "; "; }
        internal static class C089 { public const string A1 = " - "; }
        internal static class C090 { public const string A1 = "tint"; }
        /// <summary>
        /// Keys for the red, green and blue parts of the tint.
        /// </summary>
        internal static class C091 { public const string A1 = "r"; public const string A2 = "g"; public const string A3 = "b"; }
    }
}
