using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Tools.MCPConnector;

namespace TaldaTix.Tools.MCPConnector
{
    /// <summary>
    /// Accumulates outcomes from a deep-clean MCP registration pass.
    /// </summary>
    internal class DeepCleanResult
    {
        /// <summary>True if the Claude Code scenario was cleaned.</summary>
        public bool ClaudeCode { get; set; }

        /// <summary>True if the Microsoft Store (MSIX) scenario was cleaned.</summary>
        public bool Msix { get; set; }

        /// <summary>True if the traditional install scenario was cleaned.</summary>
        public bool Traditional { get; set; }

        /// <summary>
        /// Collected failure messages.
        /// </summary>
        public List<string> Errors { get { return m_errors; } }

        /// <summary>Any scenario cleaned successfully.</summary>
        public bool AnyWritten { get { return ClaudeCode || Msix || Traditional; } }

        /// <summary>
        /// The list is created once and exposed by reference; callers add their messages to it.
        /// AnyWritten depends only on the three flags, not on Errors.
        /// </summary>
        private readonly List<string> m_errors = new List<string>();
    }
}
