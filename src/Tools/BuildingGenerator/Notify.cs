/*
 * Each property is evaluated on every access, so it gives the text of whatever language
 * LanguageModel.Instance holds at that moment. Values are not cached, so a language change shows
 * in names created afterwards.
 */
using TaldaTix.Language;

namespace TaldaTix.Tools.BuildingGenerator
{
    /// <summary>The names of the steps of the generator (transactions and the type of its shapes).</summary>
    public static class Notify
    {
        public static string step01 => LanguageModel.Instance.ToolForm.BuildingGeneratorForm.Step01;
        public static string step02 => LanguageModel.Instance.ToolForm.BuildingGeneratorForm.Step02;
        public static string step03 => LanguageModel.Instance.ToolForm.BuildingGeneratorForm.Step03;
        public static string step04 => LanguageModel.Instance.ToolForm.BuildingGeneratorForm.Step04;
        public static string step05 => LanguageModel.Instance.ToolForm.BuildingGeneratorForm.Step05;
        public static string step06 => LanguageModel.Instance.ToolForm.BuildingGeneratorForm.Step06;
        public static string step07 => LanguageModel.Instance.ToolForm.BuildingGeneratorForm.Step07;
    }
}
