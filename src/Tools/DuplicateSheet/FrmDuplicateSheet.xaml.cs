/*
 * Code-behind for the duplication window. The constructor builds the view model with the handler,
 * external event and document, sets it as DataContext, and then turns each sheet into a row.
 * InitSheetsList reads the DataContext back, so the view model must be assigned before the list is
 * built; otherwise no rows are added.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using System.Collections.Generic;
using TaldaTix.Language;
using System.Windows;

namespace TaldaTix.Tools.DuplicateSheet
{
    /// <summary>
    /// 图纸复制窗口
    /// </summary>
    public partial class frmDuplicateSheet : BsWindow
    {
        private UIDocument _uidoc;
        private DuplicateSheetHandler _handler;
        private ExternalEvent _externalEvent;

        public frmDuplicateSheet(
            UIDocument uidoc,
            DuplicateSheetHandler handler,
            ExternalEvent externalEvent,
            List<ViewSheet> sheets)
        {
            InitializeComponent();
            Title = LanguageModel.Instance.ToolForm.DuplicateSheetForm?.Name ?? "批量复制图纸";

            // 设置ViewModel
            DuplicateSheetViewModel viewModel = new DuplicateSheetViewModel
            {
                Handler = handler,
                ExternalEvent = externalEvent,
                Document = uidoc.Document
            };
            DataContext = viewModel;
            _uidoc = uidoc;
            _handler = handler;
            _externalEvent = externalEvent;

            // 初始化图纸列表
            InitSheetsList(sheets);
        }

        /// <summary>
        /// 初始化图纸列表（读取图纸信息）
        /// </summary>
        private void InitSheetsList(List<ViewSheet> sheets)
        {
            DuplicateSheetViewModel viewModel = DataContext as DuplicateSheetViewModel;
            if (viewModel == null) return;

            Document doc = _uidoc.Document;
            foreach (ViewSheet sheet in sheets)
            {
                // 统计图纸上的视图数量和明细表数量
                ICollection<ElementId> dependentElements = sheet.GetDependentElements(null);
                // GetDependentElements with a null filter returns every element that depends on
                // the sheet, and each one is classified by type. A sheet with two viewports, one
                // schedule and a title block family instance gives views 2, schedules 1, title
                // block true.
                int viewCount = 0;
                int scheduleCount = 0;
                bool hasTitleBlock = false;

                foreach (ElementId id in dependentElements)
                {
                    Element elem = doc.GetElement(id);
                    // The checks run in order and stop at the first match. Any FamilyInstance sets
                    // the title block flag. Other element types, and ids that resolve to null, are
                    // ignored.
                    if (elem is Viewport) viewCount++;
                    else if (elem is ScheduleSheetInstance) scheduleCount++;
                    else if (elem is FamilyInstance) hasTitleBlock = true;
                }

                // 创建图纸模型
                SheetModel sheetModel = new SheetModel
                {
                    SheetId = sheet.Id,
                    SheetNumber = sheet.SheetNumber,
                    SheetName = sheet.Name,
                    ViewportCount = viewCount,
                    ScheduleCount = scheduleCount,
                    HasTitleBlock = hasTitleBlock,
                    IsSelected = false
                };

                // Each row starts unchecked and is added in the order given, which is the
                // sheet-number order built by the command.
                viewModel.Sheets.Add(sheetModel);
            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
