/*
 * Two plain data classes: the detail model holds three integer counts and a nested catch-net
 * settings object with a flag, five doubles and one integer count.
 */
namespace TaldaTix.Tools.Scaffolding
{
    public class GenerateScaffoldingDetailModel
    {
        public int soNhipCauThang { get; set; }
        public int soNhipGiangCheo { get; set; }
        public int soNhipCap { get; set; }
        /// <summary>
        /// No initializer, so this stays null until a caller assigns it.
        /// </summary>
        public CatchNetSettingModel catchNet { get; set; }
    }

    public class CatchNetSettingModel
    {
        public bool activate { get; set; }
        public double baseLevelOffset { get; set; }
        public double netWidth { get; set; }
        public double netAngle { get; set; }
        public int numberFraming { get; set; }
        public double cableCote { get; set; }
        public double columnCote { get; set; }
    }
}
