/*
 * Holds plain settable values for scaffolding generation: two level ints with their names, three
 * doubles, a count and two flags.
 */
namespace TaldaTix.Tools.Scaffolding
{
    public class GenerateScaffoldingModel
    {
        /// <summary>
        /// No check ties baseLevel to topLevel, so any pair of ints is accepted.
        /// </summary>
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
    }
}
