using TaldaTix.Language;

namespace TaldaTix.Tools.RebarShape
{
    /// <summary>
    /// Chuỗi của lệnh RebarShape theo mã, lấy từ ngôn ngữ đang dùng
    /// </summary>
    internal static class vLangMgr
    {
        public static string GetString(string id)
        {
            var messages = LanguageModel.Instance?.ToolForm?.RebarShapeForm?.Messages;
            // A missing language, form, message table or key gives back the id itself, so callers
            // always get some text.
            return messages != null && messages.TryGetValue(id, out var text) ? text : id;
        }
    }
}
