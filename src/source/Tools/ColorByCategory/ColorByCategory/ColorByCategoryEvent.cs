/*
 * Revit-side half of the color-by-category window. The window stores either a one-shot action or
 * the chosen color groups on this handler and raises its ExternalEvent, and Revit then calls
 * Execute in a valid API context. A pending action takes priority and is cleared after it runs.
 * Otherwise, each group that is still selected gets a category color override inside one
 * transaction, while progress is written to the shared view model. ClearColors removes element and
 * category overrides across the whole document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TaldaTix.Tools.ColorByCategory
{
    /// <summary>
    /// 按图元分类着色的外部事件处理类
    /// </summary>
    public class ColorByCategoryHandler : IExternalEventHandler
    {
        /// <summary>
        /// The window sets these fields before Raise, and Execute reads them. Color data is never
        /// reset, so a later Raise with no action applies it again.
        /// </summary>
        private List<ColorGroupModel> _colorGroups;
        private ICollection<Element> _collector;
        private ColorByCategoryViewModel _viewModel;
        /// <summary>
        /// One-shot work, such as clearing colors, that is checked before the color data.
        /// </summary>
        private Action<UIApplication> _action;

        /// <summary>
        /// 设置外部事件执行的操作
        /// </summary>
        /// <param name="action">操作委托</param>
        public void SetAction(Action<UIApplication> action)
        {
            _action = action;
        }

        /// <summary>
        /// 设置着色数据
        /// </summary>
        /// <param name="colorGroups">分类颜色组列表</param>
        /// <param name="collector">元素集合</param>
        /// <param name="viewModel">视图模型</param>
        public void SetColorData(List<ColorGroupModel> colorGroups, ICollection<Element> collector, ColorByCategoryViewModel viewModel)
        {
            // These fields hold references to the same group models and view model the window
            // edits, so changes made before Revit runs the event are seen.
            _colorGroups = colorGroups;
            _collector = collector;
            _viewModel = viewModel;
        }

        /// <summary>
        /// 执行外部事件
        /// </summary>
        /// <param name="app">Revit 应用程序</param>
        public void Execute(UIApplication app)
        {
            try
            {
                if (_action != null)
                {
                    // The action is cleared only after it returns, so the next Raise falls back to
                    // applying colors. If the action throws, the catch below runs and _action
                    // stays set.
                    _action(app);
                    _action = null;
                    return;
                }

                // There is nothing to apply until SetColorData has been called.
                if (_colorGroups == null || _collector == null || _viewModel == null)
                    return;

                var uiDoc = app.ActiveUIDocument;
                if (uiDoc == null) return;

                var doc = uiDoc.Document;
                
                // IsSelected is read again here, so a group unchecked between Raise and execution
                // is skipped.
                var selectedGroups = _colorGroups.Where(g => g.IsSelected).ToList();
                if (selectedGroups.Count == 0) return;

                // 显示进度
                _viewModel.IsProcessing = true;
                // Example: 3 selected groups give MaxProgress 3 and CurrentProgress values 0, 1
                // and 2 as each group starts, because index is posted before it is incremented.
                _viewModel.MaxProgress = selectedGroups.Count;
                _viewModel.CurrentProgress = 0;

                // 开启事务
                using (Transaction group = new Transaction(doc, LanguageModel.Instance.Message.Transaction.Start))
                {
                    group.Start();
                    
                    int index = 0;
                    foreach (var colorGroup in selectedGroups)
                    {
                        // 更新进度
                        _viewModel.ProgressText = LanguageModel.Instance.Message.ProgressProcessing + colorGroup.GroupName + LanguageModel.Instance.Message.ProgressComplete;
                        _viewModel.CurrentProgress = index++;
                        // Processes pending Windows messages so the UI can refresh while this loop
                        // holds Revit's thread.
                        System.Windows.Forms.Application.DoEvents();

                        // 获取该组的分类ID
                        var categoryId = _collector.FirstOrDefault(e => colorGroup.ElementIds.Contains(e.Id))?.Category.Id;
                        
                        // The category is recovered from the first collected element whose id is
                        // in the group. If none matches, categoryId is null and the group is
                        // skipped.
                        if (categoryId != null)
                        {
                            // 按分类应用颜色
                            int num = colorGroup.SelectedColor.R;
                            int num2 = colorGroup.SelectedColor.G;
                            int num3 = colorGroup.SelectedColor.B;
                            // Only the R, G and B channels are passed, so the alpha of
                            // SelectedColor has no effect here.
                            ElementColorBaseUtils.OverideCategoryColor(doc, categoryId, 0, num, num2, num3);
                        }
                    }

                    // 提交事务
                    group.Commit();
                }

                // 隐藏进度
                _viewModel.IsProcessing = false;
                // This is reached only after the commit. The catch resets the same two properties,
                // so a failure also takes the window out of its processing state.
                _viewModel.ProgressText = LanguageModel.Instance.Message.ProgressComplete;
            }
            catch (Exception ex)
            {
                // 异常处理
                if (_viewModel != null)
                {
                    _viewModel.IsProcessing = false;
                    _viewModel.ProgressText = LanguageModel.Instance.Message.ProgressComplete;
                }
                
                // An exception inside the using block leaves the transaction uncommitted, and
                // disposing an uncommitted Revit transaction rolls it back, so no partial coloring
                // remains.
                BsDialog.Error(LanguageModel.Instance.Message.ExceptionPrefix + ex.Message, ex.ToString(), 
                    LanguageModel.Instance.Message.Transaction.Start);
            }
        }

        /// <summary>
        /// 获取外部事件名称
        /// </summary>
        /// <returns>名称字符串</returns>
        public string GetName()
        {
            // Localized name that Revit asks for to identify this external event.
            return LanguageModel.Instance.Message.ExternalEventName;
        }

        /// <summary>
        /// 清除所有颜色设置
        /// </summary>
        /// <param name="app">Revit 应用程序</param>
        public void ClearColors(UIApplication app)
        {
            // The cancel button reaches this through SetAction, so it runs from Execute with a
            // valid API context.
            try
            {
                var uiDoc = app.ActiveUIDocument;
                if (uiDoc == null) return;

                var doc = uiDoc.Document;
                
                using (Transaction group = new Transaction(doc, LanguageModel.Instance.Message.ClearTransaction))
                {
                    group.Start();
                    
                    // Unlike the coloring pass, this collects from the whole document, not only
                    // the active view, so overrides are cleared everywhere.
                    var collector = new FilteredElementCollector(doc).WhereElementIsNotElementType().ToList();
                    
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
                        // Each category id appears once after grouping, so each category is
                        // cleared once.
                        ElementColorBaseUtils.ClearOverideCategoryColor(doc, item.Key);
                    }
                    
                    group.Commit();
                }
            }
            catch (Exception ex)
            {
                // By the time this runs, the transaction has been disposed uncommitted, which
                // rolls back any partial clearing.
                BsDialog.Error(LanguageModel.Instance.Message.ClearColorFailed + ex.Message, ex.ToString(),
                    LanguageModel.Instance.Message.ClearTransaction);
            }
        }
    }
}
