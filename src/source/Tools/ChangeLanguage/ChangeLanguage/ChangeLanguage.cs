/*
 * Toggles the add-in's stored UI language between English and the "vi" code each time the command
 * runs, saves the choice in the user settings and confirms it with an info dialog. Any stored
 * value other than Env.EN, including an unset one, switches to English, and no Revit document is
 * changed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Helper;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models;
using TaldaTix.Models.RevitCommand;
using System.Collections.Concurrent;
using System.Windows;

namespace TaldaTix.Tools.ChangeLanguage
{
    /// <summary>
    /// 语言切换插件 - 在中英文之间切换
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class ChangeLanguage : IExternalCommand
    {
        /// <summary>
        /// 执行语言切换功能
        /// </summary>
        /// <param name="commandData">外部命令数据</param>
        /// <param name="message">返回消息</param>
        /// <param name="elements">元素集合</param>
        /// <returns>命令执行结果</returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // 检查当前语言设置并进行切换
            if (Properties.Settings.Default.language != Env.EN)
            {
                // 切换到英文
                Properties.Settings.Default.language = Env.EN;
                // Save writes the new value to the user settings store, so the choice outlasts
                // this Revit session.
                Properties.Settings.Default.Save();
                BsDialog.Show("The language has changed to English", null, BsTone.Info, null);
            }
            else
            {
                // 切换到中文
                Properties.Settings.Default.language = "vi";
                Properties.Settings.Default.Save();
                BsDialog.Show("Ngôn ngữ đã chuyển sang tiếng Việt", null, BsTone.Info, null);
            }
            // Always reports success; no transaction is opened because only add-in settings
            // change.
            return Result.Succeeded;
        }
    }
}
