/*
 * Places a batch of selected views onto one newly created Revit sheet inside a single transaction,
 * running as a Revit external event handler. SetSheetData must be called first; it stores the
 * views, title block name, viewport type name, duplicate flag, document and view model in fields,
 * and Execute reads them later. Execute creates the sheet and resolves the viewport type. It then
 * places each view in a near-square grid, copying or skipping views already on a sheet, and pushes
 * progress and result messages to the shared view model. Two private lookups match title block and
 * viewport types by display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace TaldaTix.Tools.QuickSheet
{
    /// <summary>
    /// QuickSheet 外部事件处理器
    /// </summary>
    public class QuickSheetHandler : IExternalEventHandler
    {
        /// <summary>
        /// These fields hold the inputs from SetSheetData until Revit calls Execute. They are never
        /// cleared, so a later Execute without a new SetSheetData call reuses the same inputs.
        /// </summary>
        private List<ViewItemModel> selectedViews;
        private string titleBlockName;
        private string viewportTypeName;
        private bool allowDuplicates;
        private Document document;
        /// <summary>
        /// Receives the busy flag, progress values and result messages, and must be non-null for
        /// Execute to do any work.
        /// </summary>
        private QuickSheetViewModelNew viewModel;

        public QuickSheetHandler()
        {
        }

        /// <summary>
        /// 设置要执行的数据
        /// </summary>
        public void SetSheetData(
            List<ViewItemModel> selectedViews,
            string titleBlock,
            string viewportType,
            bool allowDuplicates,
            Document doc,
            QuickSheetViewModelNew viewModel)
        {
            this.selectedViews = selectedViews;
            this.titleBlockName = titleBlock;
            this.viewportTypeName = viewportType;
            this.allowDuplicates = allowDuplicates;
            this.document = doc;
            this.viewModel = viewModel;
        }

        /// <summary>
        /// 执行方法
        /// </summary>
        public void Execute(UIApplication app)
        {
            try
            {
                // Without views, a document or a view model there is nothing to place and nowhere
                // to report, so Execute exits early. The finally block still runs and resets the
                // view model if one is present.
                if (selectedViews == null || document == null || viewModel == null)
                    return;

                viewModel.IsProcessing = true;
                // Progress counts one step per selected view, including views that are later
                // skipped or fail.
                viewModel.MaxProgress = selectedViews.Count;
                viewModel.CurrentProgress = 0;

                // All sheet and viewport creation shares one transaction, so the inner catch can
                // undo the new sheet together with any views already placed.
                using (var trans = new Transaction(document, "快速生成图纸"))
                {
                    trans.Start();

                    try
                    {
                        #region 创建图纸

                        ViewSheet sheet = null;

                        // The sentinel string for no title block creates a sheet with
                        // InvalidElementId. Any other name is looked up in "Family : Type" form.
                        if (titleBlockName != "无标题栏")
                        {
                            var tb = GetTitleBlockByName(titleBlockName);
                            if (tb != null)
                                sheet = ViewSheet.Create(document, tb.Id);
                        }
                        else
                        {
                            sheet = ViewSheet.Create(document, ElementId.InvalidElementId);
                        }

                        // A name that matched no title block leaves sheet null, so the first title
                        // block type in the document is used instead. If the document has no title
                        // block types, the transaction is rolled back and no sheet remains.
                        if (sheet == null)
                        {
                            var defaultTb = new FilteredElementCollector(document)
                                .OfCategory(BuiltInCategory.OST_TitleBlocks)
                                .WhereElementIsElementType()
                                .FirstOrDefault();

                            if (defaultTb != null)
                            {
                                sheet = ViewSheet.Create(document, defaultTb.Id);
                            }
                            else
                            {
                                viewModel.MessageQueue?.Enqueue("无可用标题栏");
                                trans.RollBack();
                                return;
                            }
                        }

                        #endregion

                        #region 准备视口类型

                        // This can be null when no type matches, and placed viewports then keep
                        // their default type.
                        ElementType viewportType = GetViewportTypeByName(viewportTypeName);

                        #endregion

                        #region 添加视图到图纸

                        int successCount = 0;
                        int duplicatedCount = 0;
                        int skippedCount = 0;
                        // The grid origin and step are in Revit internal length units, which are
                        // feet.
                        double startX = 0.5;
                        double startY = 0.5;
                        double spacing = 0.2;

                        // Builds a near-square grid. For example, 5 views give ceil(sqrt 5) = 3
                        // per row, so the positions are (0.5,0.5), (0.7,0.5), (0.9,0.5), then
                        // (0.5,0.7) and (0.7,0.7).
                        int itemsPerRow = (int)Math.Ceiling(Math.Sqrt(selectedViews.Count));
                        int currentRow = 0;
                        int currentCol = 0;

                        foreach (var item in selectedViews)
                        {
                            viewModel.ProgressText = "正在处理: " + item.ViewName + " ...";
                            viewModel.CurrentProgress++;

                            try
                            {
                                View view = document.GetElement(item.ViewId) as View;

                                // A missing element, or one that is not a view, is passed over
                                // without being counted in any total.
                                if (view == null)
                                    continue;

                                if (item.IsOnSheet && !allowDuplicates)
                                {
                                    skippedCount++;
                                    continue;
                                }

                                // A view already on a sheet is copied with
                                // ViewDuplicateOption.Duplicate, and the copy is placed in its
                                // place. If the copy fails, it is reported and counted as skipped.
                                if (item.IsOnSheet && allowDuplicates)
                                {
                                    try
                                    {
                                        var dupId = view.Duplicate(ViewDuplicateOption.Duplicate);
                                        view = document.GetElement(dupId) as View;
                                        duplicatedCount++;
                                    }
                                    catch
                                    {
                                        viewModel.MessageQueue?.Enqueue($"复制失败: {item.ViewName}");
                                        skippedCount++;
                                        continue;
                                    }
                                }

                                // The grid cell only advances after a successful placement, so
                                // skipped views leave no gaps in the layout.
                                double x = startX + currentCol * spacing;
                                double y = startY + currentRow * spacing;
                                XYZ pos = new XYZ(x, y, 0);

                                // Schedules go on the sheet as a ScheduleSheetInstance rather than
                                // a Viewport, and they receive no viewport type.
                                if (view is ViewSchedule schedule)
                                {
                                    ScheduleSheetInstance.Create(document, sheet.Id, schedule.Id, pos);
                                }
                                else
                                {
                                    var vp = Viewport.Create(document, sheet.Id, view.Id, pos);

                                    if (viewportType != null)
                                    {
                                        try
                                        {
                                            // If Revit rejects the type change, the error is
                                            // ignored and the viewport keeps its default type.
                                            vp.ChangeTypeId(viewportType.Id);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }

                                successCount++;

                                currentCol++;
                                if (currentCol >= itemsPerRow)
                                {
                                    currentCol = 0;
                                    currentRow++;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Per-view errors are reported and counted but do not abort the
                                // loop, so the remaining views are still placed and committed.
                                viewModel.MessageQueue?.Enqueue($"添加失败: {item.ViewName} : {ex.Message}");
                                skippedCount++;
                            }
                        }

                        #endregion

                        // The summary is queued only after the commit succeeds. The duplicated and
                        // skipped lines are added only when their counts are non-zero.
                        trans.Commit();

                        string msg = $"✓ {successCount} 个视图已添加到图纸";
                        if (duplicatedCount > 0)
                            msg += $"\n复制 {duplicatedCount} 个视图";
                        if (skippedCount > 0)
                            msg += $"\n跳过 {skippedCount} 个视图";
                        
                        viewModel.MessageQueue?.Enqueue(msg);
                    }
                    catch (Exception ex)
                    {
                        // Any error outside the per-view handling, such as during sheet creation,
                        // undoes the whole transaction, including the new sheet.
                        trans.RollBack();
                        viewModel.MessageQueue?.Enqueue("生成失败: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                viewModel.MessageQueue?.Enqueue("执行失败: " + ex.Message);
            }
            finally
            {
                // Clears the busy flag and progress on every exit path, including the early return
                // and both rollback paths.
                if (viewModel != null)
                {
                    viewModel.IsProcessing = false;
                    viewModel.CurrentProgress = 0;
                    viewModel.ProgressText = "就绪";
                }
            }
        }

        /// <summary>
        /// Compares against "FamilyName : Name", so the caller must pass the title block in exactly
        /// that form. Returns null when nothing matches.
        /// </summary>
        private FamilySymbol GetTitleBlockByName(string name)
        {
            var titleBlocks = new FilteredElementCollector(document)
                .OfCategory(BuiltInCategory.OST_TitleBlocks)
                .WhereElementIsElementType()
                .Cast<FamilySymbol>()
                .ToList();

            return titleBlocks.FirstOrDefault(tb =>
                $"{tb.FamilyName} : {tb.Name}" == name);
        }

        /// <summary>
        /// Scans every element type and keeps the first one whose family name is Viewport and whose
        /// type name equals the given name. Returns null if none match.
        /// </summary>
        private ElementType GetViewportTypeByName(string name)
        {
            var viewportTypes = new FilteredElementCollector(document)
                .OfClass(typeof(ElementType))
                .Cast<ElementType>()
                .ToList();

            return viewportTypes.FirstOrDefault(t =>
                t.FamilyName == "Viewport" && t.Name == name);
        }

        /// <summary>
        /// Returns the identifier that Revit uses for this external event handler.
        /// </summary>
        public string GetName()
        {
            return "QuickSheetHandler";
        }
    }
}
