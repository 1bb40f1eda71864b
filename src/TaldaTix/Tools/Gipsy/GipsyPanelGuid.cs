/*
 * Holds one fixed, read-only Guid that identifies the Gipsy panel.
 */
using System;

namespace TaldaTix.Tools.Gipsy
{
    public static class GipsyPanelGuid
    {
        public static readonly Guid TALDATIX_GIPSY_PANEL = new Guid("c3a9e1f4-58b2-4e07-8d6c-2f4b9a71e05d");
    }
}
