/*
 * Copies a chosen set of sheets as an external event handler. A caller stores the sheets, document
 * and view model with SetDuplicateData, then raises the event so that Revit calls Execute on its
 * own thread. Execute creates each new sheet with the original's title block type. It re-places
 * the original's viewports at the same centres and type, and its schedule instances at the same
 * points, all inside one transaction. Progress, status text and a final message go to the shared
 * view model, and per-item failures are swallowed or shown as text so the remaining sheets still
 * proceed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;

namespace TaldaTix.Tools.DuplicateSheet
{
    /// <summary>
    /// 图纸复制外部事件处理器（安全跨线程调用Revit API）
    /// </summary>
    public class DuplicateSheetHandler : IExternalEventHandler
    {
        /// <summary>
        /// Set only by SetDuplicateData and never cleared, so raising the event again repeats the
        /// last job.
        /// </summary>
        private List<SheetModel> _selectedSheets;
        private Document _doc;
        private DuplicateSheetViewModel _viewModel;

        /// <summary>
        /// 设置复制任务
        /// </summary>
        public void SetDuplicateData(List<SheetModel> selectedSheets, Document doc, DuplicateSheetViewModel viewModel)
        {
            _selectedSheets = selectedSheets;
            _doc = doc;
            _viewModel = viewModel;
        }

        /// <summary>
        /// 外部事件执行入口（在Revit主线程中运行）
        /// </summary>
        public void Execute(UIApplication app)
        {
            try
            {
                // Returns silently when SetDuplicateData has not supplied all three values, and
                // leaves the view model untouched.
                if (_selectedSheets == null || _doc == null || _viewModel == null) return;

                // 设置进度条
                _viewModel.IsProcessing = true;
                _viewModel.MaxProgress = _selectedSheets.Count;
                _viewModel.CurrentProgress = 0;

                // 核心复制逻辑
                using (Transaction trans = new Transaction(_doc, "批量复制图纸"))
                {
                    // One transaction covers all sheets. If an exception escapes to the outer
                    // catch, disposing the uncommitted transaction rolls every sheet back.
                    trans.Start();

                    int index = 0;
                    foreach (var sheetModel in _selectedSheets)
                    {
                        // 更新当前处理的图纸信息
                        _viewModel.ProgressText = $"正在复制图纸: {sheetModel.SheetNumber} - {sheetModel.SheetName}";
                        // The post-increment shows how many sheets are already handled: with 3
                        // sheets the bar reads 0, 1 and 2 before each copy.
                        _viewModel.CurrentProgress = index++;
                        // DoEvents pumps pending window messages so that bound progress controls
                        // repaint while this loop holds Revit's thread.
                        System.Windows.Forms.Application.DoEvents(); // 刷新UI进度条

                        try
                        {
                            // 步骤1：获取原图纸的标题栏类型
                            ViewSheet originalSheet = _doc.GetElement(sheetModel.SheetId) as ViewSheet;
                            // A sheet id that no longer resolves to a sheet is skipped without any
                            // status text.
                            if (originalSheet == null) continue;

                            // Without a title block no new sheet is created, and only the status
                            // text records the skip.
                            ElementId titleBlockTypeId = GetSheetTitleBlockType(originalSheet);
                            if (titleBlockTypeId == null)
                            {
                                _viewModel.ProgressText = $"跳过: 图纸[{sheetModel.SheetNumber}]未找到标题栏，请先为原视图添加SIZE2标题栏";
                                System.Windows.Forms.Application.DoEvents();
                                continue;
                            }

                            // 步骤2：使用相同标题栏创建新图纸
                            ViewSheet newSheet = ViewSheet.Create(_doc, titleBlockTypeId);

                            // 步骤3：收集原图纸上的视口和明细表实例
                            ICollection<ElementId> dependentIds = originalSheet.GetDependentElements(null);
                            List<Viewport> viewportsToCopy = [];
                            List<ScheduleSheetInstance> schedulesToCopy = [];

                            foreach (ElementId id in dependentIds)
                            {
                                Element elem = _doc.GetElement(id);
                                if (elem is Viewport viewport)
                                {
                                    viewportsToCopy.Add(viewport);
                                }
                                else if (elem is ScheduleSheetInstance schedule)
                                {
                                    schedulesToCopy.Add(schedule);
                                }
                            }

                            // 步骤4：将视图放置到新图纸，位置与原视口一致
                            foreach (Viewport viewport in viewportsToCopy)
                            {
                                try
                                {
                                    // 获取原视口的类型和视图
                                    var viewportTypeElem = _doc.GetElement(viewport.GetTypeId()) as ElementType;
                                    var originalView = _doc.GetElement(viewport.ViewId) as View;

                                    // 先尝试直接放置原视图
                                    try
                                    {
                                        // The new viewport keeps the original box centre and
                                        // viewport type. Viewport.Create throws when the view
                                        // cannot be placed, for example when the view already sits
                                        // on another sheet.
                                        Viewport newViewports = Viewport.Create(_doc, newSheet.Id, originalView.Id, viewport.GetBoxCenter());
                                        newViewports.ChangeTypeId(viewportTypeElem.Id);

                                    }
                                    catch
                                    {
                                        // 原视图无法放置时，复制带细节的视图后再放置
                                        try
                                        {
                                            // The duplicate, with its detail elements, is a new
                                            // view, so it can be placed even when the original
                                            // view cannot.
                                            ElementId duplicatedViewId = originalView.Duplicate(ViewDuplicateOption.WithDetailing);

                                            Viewport newViewports = Viewport.Create(_doc, newSheet.Id, duplicatedViewId, viewport.GetBoxCenter());
                                            newViewports.ChangeTypeId(viewportTypeElem.Id);
                                        }
                                        catch { /* 如果复制失败，此视口略过 */ }
                                    }
                                }
                                catch { /* 视口复制失败略过 */ }
                            }

                            // 步骤5：复制明细表实例
                            foreach (ScheduleSheetInstance schedule in schedulesToCopy)
                            {
                                try
                                {
                                    var originalSchedule = _doc.GetElement(schedule.ScheduleId) as ViewSchedule;
                                    // The same schedule view is placed again at the original
                                    // instance's point, and no duplicate fallback is tried.
                                    ScheduleSheetInstance.Create(_doc, newSheet.Id, originalSchedule.Id, schedule.Point);
                                }
                                catch { /* schedule单个复制失败略过 */ }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An error on one sheet only updates the status text. The loop
                            // continues, and the transaction still commits the other sheets.
                            _viewModel.ProgressText = $"图纸[{sheetModel.SheetNumber}]复制出错: {ex.Message}";
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    // 提交事务
                    trans.Commit();
                }

                _viewModel.IsProcessing = false;
                _viewModel.ProgressText = "复制完成！";


                // The count reported is the number of selected sheets, including any that were
                // skipped or failed above.
                _viewModel.MessageQueue?.Enqueue($"图纸复制成功，共完成{_selectedSheets.Count}张图纸！");
            }
            catch (Exception ex)
            {
                // Outer failures reset the processing flag so that the view model does not stay in
                // the processing state.
                if (_viewModel != null)
                {
                    _viewModel.IsProcessing = false;
                    _viewModel.ProgressText = "复制出错";
                    _viewModel.MessageQueue?.Enqueue($"错误: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// 获取图纸的标题栏类型ID
        /// </summary>
        private ElementId GetSheetTitleBlockType(ViewSheet sheet)
        {
            // 从图纸依赖元素中寻找FamilyInstance（标题栏）
            foreach (ElementId id in sheet.GetDependentElements(null))
            {
                // The first dependent family instance in the title block category is used. Its
                // type id is returned, so the new sheet gets the same title block type.
                FamilyInstance titleBlock = _doc.GetElement(id) as FamilyInstance;
                if (titleBlock != null && titleBlock.Category != null
                    && titleBlock.Category.Id.Equals(new ElementId(BuiltInCategory.OST_TitleBlocks)))
                {
                    return titleBlock.Symbol.Id;
                }
            }
            // Null signals a sheet with no title block, which Execute then skips.
            return null;
        }

        /// <summary>
        /// 获取事件名称
        /// </summary>
        public string GetName()
        {
            // Identifies this handler to Revit.
            return "BRIDALIA Tools - 批量复制图纸";
        }
    }
}
