/*
 * Holds the details of one logged MCP command as EventArgs data that event handlers can read.
 */
using System;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Windows;
using Microsoft.Web.WebView2.Core;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using TaldaTix.Services;

namespace TaldaTix.Tools.MCPConnector
{
    /// <summary>
    /// Details of a logged MCP command.
    /// </summary>
    public class CommandLogEventArgs : EventArgs
    {
        public string Direction { get; set; }
        public string Command { get; set; }
        public string RequestId { get; set; }
        /// <summary>
        /// Defaults to true, so an entry that never sets this property reads as successful.
        /// </summary>
        public bool Success { get; set; } = true;
        public string Detail { get; set; }
    }
}
