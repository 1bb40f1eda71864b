/*
 * Returns a text by key from one of two fixed tables, English or Vietnamese, chosen on each call
 * from the language in the application settings. Both tables hold the same eleven keys, so a key
 * found in one resolves in the other too. An unknown key comes back unchanged, so a missing entry
 * shows its key instead of failing.
 */
using System.Collections.Generic;

namespace TaldaTix.Tools
{
    /// <summary>
    /// Texts of the CAD tools (prompts, transaction names, messages) in the language chosen in the settings.
    /// </summary>
    public static class ManageResourcesLocal
    {
        /// <summary>
        /// CalculateArea_typename_Face holds a type name rather than display text, and it is equal
        /// in both tables, so switching language leaves it unchanged.
        /// </summary>
        private static readonly Dictionary<string, string> English = new Dictionary<string, string>
        {
            { "CadToLine_prompt_SelectCad", "Select a CAD drawing" },
            { "CadToLine_trans_Create3DLine", "Create model lines from CAD" },
            { "CalculateArea_trans_Paint_Area", "Calculate area" },
            { "CalculateArea_trans_CreateColor", "Create the highlight material" },
            { "CalculateArea_label_YellowMaterial", "TaldaTix Area Highlight" },
            { "CalculateArea_prompt_SelectFace", "Select faces, press Esc to finish" },
            { "CalculateArea_trans_PaintElements", "Paint the selected face" },
            { "CalculateArea_typename_Face", "Autodesk.Revit.DB.PlanarFace" },
            { "CalculateArea_msg_YourSurface", "Area of the selected faces: " },
            { "CalculateArea_msg_Suffix", " m²" },
            { "CalculateArea_caption_ResultArea", "Area" }
        };

        private static readonly Dictionary<string, string> Vietnamese = new Dictionary<string, string>
        {
            { "CadToLine_prompt_SelectCad", "Chọn bản vẽ CAD" },
            { "CadToLine_trans_Create3DLine", "Tạo đường mô hình từ CAD" },
            { "CalculateArea_trans_Paint_Area", "Tính diện tích" },
            { "CalculateArea_trans_CreateColor", "Tạo vật liệu tô sáng" },
            { "CalculateArea_label_YellowMaterial", "TaldaTix Tô sáng diện tích" },
            { "CalculateArea_prompt_SelectFace", "Chọn các mặt, nhấn Esc để kết thúc" },
            { "CalculateArea_trans_PaintElements", "Tô mặt đã chọn" },
            { "CalculateArea_typename_Face", "Autodesk.Revit.DB.PlanarFace" },
            { "CalculateArea_msg_YourSurface", "Diện tích các mặt đã chọn: " },
            { "CalculateArea_msg_Suffix", " m²" },
            { "CalculateArea_caption_ResultArea", "Diện tích" }
        };

        /// <summary>
        /// The text of the key, English unless the settings ask for Vietnamese; the key itself when it is unknown.
        /// </summary>
        public static string Get(string key)
        {
            // Any setting other than Env.EN, including null or an empty string, selects the
            // Vietnamese table. The setting is read on each call, so a change applies to the next
            // Get.
            Dictionary<string, string> texts = Properties.Settings.Default.language == Env.EN ? English : Vietnamese;
            // Keys match case-sensitively under the default comparer, so
            // "cadtoline_prompt_selectcad" comes back as itself. A null key throws
            // ArgumentNullException from TryGetValue.
            return texts.TryGetValue(key, out string text) ? text : key;
        }
    }
}
