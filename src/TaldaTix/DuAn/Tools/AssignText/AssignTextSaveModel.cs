/*
 * Plain data holder for two integer indexes and one boolean flag, with no logic.
 */
namespace TaldaTix.Tools.AssignText
{
    internal class AssignTextSaveModel
    {
        public int categorySeletedIndex { get; set; }
        public int parameterSeletedIndex { get; set; }
        public bool detailLineCheck { get; set; }
    }
}
