using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Tools.Gipsy;

namespace TaldaTix.Tools.MCPConnector
{
    /// <summary>
    /// The ribbon's AI Connector button: opens the MCP Connector pane, whose Start button starts the
    /// connection. The MCP server itself is Gipsy's (GipsyServer); Revit is its WebSocket client.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class MCPConnectorCommand : IExternalCommand
    {
        public static UIApplication UiApplication { get; private set; }

        public static bool IsRunning => GipsyServer.IsRunning && WebSocketService.Instance.IsConnected;

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UiApplication = commandData.Application;
            try
            {
                UiApplication.GetDockablePane(new DockablePaneId(MCPConnectorPanelGuid.TALDATIX_MCP_PANEL)).Show();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }
        }

        /// <summary>
        /// Starts Gipsy if needed and connects Revit to its hub. Waits up to ~30 s; throws
        /// InvalidOperationException with the reason when it cannot.
        /// </summary>
        public static void Start(UIApplication uiApp)
        {
            if (uiApp != null) UiApplication = uiApp;
            MCPCommandHandler.Instance.EnsureExternalEvent();
            GipsyServer.EnsureStarted();
        }

        public static void Stop()
        {
            GipsyServer.Stop();
        }
    }
}
