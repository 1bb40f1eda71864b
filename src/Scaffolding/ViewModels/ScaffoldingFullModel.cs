/*
 * Mirrors, property by property, the values of GenerateScaffoldingModel and
 * GenerateScaffoldingDetailModel in one flat class of auto-properties, with the nested catch-net
 * settings lifted to top level.
 */
namespace TaldaTix.Tools.Scaffolding
{
    public class ScaffoldingFullModel
    {
        // From GenerateScaffoldingModel
        public int baseLevel { get; set; }
        public int topLevel { get; set; }
        public string baseLevelName { get; set; }
        public string topLevelName { get; set; }
        public double nhipGianGiao { get; set; }
        public double beRongGianGiao { get; set; }
        public double chieuCaoGianGiao { get; set; }
        public int soLuongMam { get; set; }
        public bool createGrid { get; set; }
        public bool useExistingLevels { get; set; }

        // From GenerateScaffoldingDetailModel
        public int soNhipCauThang { get; set; }
        public int soNhipGiangCheo { get; set; }
        public int soNhipCap { get; set; }
        /// <summary>
        /// Stands for catchNet.activate under a different name, so copying by matching names alone
        /// would miss it.
        /// </summary>
        public bool catchNetActivate { get; set; }
        /// <summary>
        /// These catch-net values sit directly on this class, so reading them needs no null check
        /// on a nested object.
        /// </summary>
        public double baseLevelOffset { get; set; }
        public double netWidth { get; set; }
        public double netAngle { get; set; }
        public int numberFraming { get; set; }
        public double cableCote { get; set; }
        public double columnCote { get; set; }
    }
}
