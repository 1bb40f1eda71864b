/*
 * Removes graphic overrides from every non-type element in the document, then from each category
 * those elements belong to, all inside one transaction.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using System.Linq;

namespace TaldaTix.Tools.ClearColor
{
    /// <summary>
    /// 清除图元颜色插件 - 用于重置所有图元的颜色设置
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class ClearColor : RevitBaseCommand
    {
        /// <summary>
        /// 执行清除颜色功能
        /// </summary>
        /// <returns>命令执行结果</returns>
        public override IRevitBaseCommandResult Execute()
        {
            // t comes from the base command and must be started before any override is reset,
            // because the changes below need an open transaction.
            t.Start(LanguageModel.Instance.Message.Transaction.ClearColor);
            
            // 收集文档中的所有图元
            var collector = new Autodesk.Revit.DB.FilteredElementCollector(this.doc).WhereElementIsNotElementType().ToList();
            
            // 重置所有图元的颜色
            foreach (var element in collector)
            {
                ElementColorBaseUtils.ClearOverideColor(doc, element);
            }
            
            // 获取所有有效分类
            var categories = collector.Where(a => a.Category.IsNotNull()).GroupBy(a => a.Category.Id);
            
            // 重置所有分类颜色
            foreach (var item in categories)
            {
                // Grouping by category id means each category is cleared once, however many
                // elements share it; elements without a category are skipped.
                ElementColorBaseUtils.ClearOverideCategoryColor(doc, item.Key);
            }
            
            // Commit makes all the resets one undoable step; OkResult then reports success through
            // the base command.
            t.Commit();
            return this.OkResult();
        }
    }
}
