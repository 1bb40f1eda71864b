using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Text.Json;

namespace TaldaTix.Tools.MCPConnector.Commands.Base
{
    /// <summary>
    /// Command interface for Revit-specific commands
    /// Commands are responsible for their own logic including conversions, parameter extraction, etc.
    /// </summary>
    public interface IRevitMCPCommand
    {
        /// <summary>
        /// Execute the command with given UIApplication and data
        /// </summary>
        /// <param name="uiApp">Revit UI Application instance</param>
        /// <param name="data">Command-specific data as JsonElement</param>
        /// <returns>Result data for the command response</returns>
        Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data);
    }
}
