/*
 * Fixed pane id. FamilyHub looks up the dockable pane by this Guid.
 */
using System;

namespace TaldaTix.Tools.FamilyHub
{
    public static class FamilyHubPanelGuid
    {
        public static readonly Guid TALDATIX_FAMILYHUB_PANEL = new Guid("5b1f7c42-8d3e-4a61-9f2b-3c7e0d84a6b1");
    }
}
