/*
 * Localized messages of the building generator, read from the current language model on every
 * access.
 */
using TaldaTix.Language;

namespace TaldaTix.Tools.BuildingGenerator
{
    public static class Message
    {
        public static string EXECUTING => LanguageModel.Instance.Message.ProgressProcessing;
        public static string INVALID_POINT_LIST => LanguageModel.Instance.ToolForm.BuildingGeneratorForm.InvalidPointList;
    }
}
