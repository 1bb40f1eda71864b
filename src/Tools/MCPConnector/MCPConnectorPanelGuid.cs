/*
 * Defines the fixed Guid that identifies the MCP connector's dockable pane.
 */
using System;

namespace TaldaTix.Tools.MCPConnector
{
    public static class MCPConnectorPanelGuid
    {
        public static readonly Guid TALDATIX_MCP_PANEL = new Guid("6f1c2b7e-4d3a-4c59-9a0e-7b21d5e8c413");
    }
}
