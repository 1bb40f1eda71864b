using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Text.Json;

namespace TaldaTix.Tools.MCPConnector.Commands.Base
{
    /// <summary>
    /// Base class for the MCP commands: the document check and the error result they all share.
    /// A result is a dictionary with "success" and, when the command failed, "error".
    /// </summary>
    public abstract class RevitMCPCommandBase : IRevitMCPCommand
    {
        public abstract Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data);

        /// <summary>
        /// True when a model is open; otherwise the error result to send back
        /// </summary>
        protected bool IsDocumentAvailable(UIApplication uiApp, out Dictionary<string, object> errorResult)
        {
            errorResult = null;
            if (uiApp?.ActiveUIDocument?.Document != null)
                return true;

            errorResult = CreateErrorResult("No model is open in Revit. Open a model and try again.");
            return false;
        }

        protected Dictionary<string, object> CreateErrorResult(string message)
        {
            return new Dictionary<string, object>
            {
                { k.zv.moh(), false },
                { k.zv.moi(), message }
            };
        }
    }
}
