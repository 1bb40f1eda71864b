/*
 * Collects the elements in the active view, groups them by category into ColorGroupModel rows on
 * the window's view model, and opens a modeless window. The window later passes the chosen colors
 * to ColorByCategoryHandler through the ExternalEvent created here. A modeless window cannot edit
 * the model directly, so the event gives the handler a valid API context.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using TaldaTix.Extensions;
using TaldaTix.Language;
using TaldaTix.Models;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Controls;
using System;
using System.Linq;

namespace TaldaTix.Tools.ColorByCategory
{
    /// <summary>
    /// 按分类着色插件 - 用于按图元分类对元素进行着色
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class ColorByCategory : RevitBaseCommand
    {
        /// <summary>
        /// 执行按分类着色功能
        /// </summary>
        /// <returns>命令执行结果</returns>
        public override IRevitBaseCommandResult Execute()
        {
            // 收集当前视图中的所有非类型元素
            var collector = new Autodesk.Revit.DB.FilteredElementCollector(this.doc, this.doc.ActiveView.Id)
                .WhereElementIsNotElementType()
                .ToElements();

            // 过滤有效的元素（有分类的）
            collector = collector.Where(a => a.Category.IsNotNull()).ToList();

            // 按分类分组元素
            var categories = collector.GroupBy(a => a.Category.Id);

            // 创建处理器和外部事件
            var handler = new ColorByCategoryHandler();
            // The event is created here, inside the command's API context, and the window keeps it
            // for later Raise calls.
            var externalEvent = ExternalEvent.Create(handler);

            // 创建主窗口并传入相关信息
            var window = new frmColorByCategory(uiDoc, handler, externalEvent, collector);
            // The window builds its own ColorByCategoryViewModel in its constructor, so the rows
            // are added to that instance.
            var viewModel = window.DataContext as ColorByCategoryViewModel;
            
            if (viewModel != null)
            {
                // 为每个分类创建颜色组
                var categoryList = categories.ToList();
                
                foreach (var group in categoryList)
                {
                    // Every element in a group shares one category, so the first element supplies
                    // the name.
                    var category = group.First().Category;
                    // Example: 12 walls and 3 doors in the view give two rows with counts 12 and
                    // 3. Each row keeps its element ids so the handler can recover the category
                    // later.
                    var colorModel = new ColorGroupModel
                    {
                        GroupName = category?.Name ?? "无分类",
                        ElementCount = group.Count(),
                        ElementIds = group.Select(e => e.Id).ToList()
                    };
                    viewModel.ColorGroups.Add(colorModel);
                }
            }
            
            // Show is modeless, so Execute returns at once while the window stays open.
            window.Show();
            return this.OkResult();
        }
    }
}
