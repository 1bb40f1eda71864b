/*
 * Builds the QuickSheet window. It first creates the view model and attaches an external event
 * handler and the document, then fills the view model with the document's printable views and
 * schedules, title block types and viewport types. Closing the window disposes the external event.
 */
using TaldaTix.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.QuickSheet
{
    public partial class frmQuickSheetNew : BsWindow
	{
		private QuickSheetViewModelNew vm;

		public frmQuickSheetNew(Document doc)
		{
			try
			{
				vm = new QuickSheetViewModelNew();
				// The data context is set before InitializeComponent, so XAML bindings find the
				// view model as soon as they load.
				DataContext = vm;

				InitializeComponent();

				vm.Handler = new QuickSheetHandler();
				// The event is created here, while the command is still running, so the handler
				// can later act on the document after the window is already open.
				vm.ExternalEvent = ExternalEvent.Create(vm.Handler);
				vm.Document = doc;

				LoadData(doc);
			}
			catch (Exception ex)
			{
				BsDialog.Error("加载 QuickSheet 窗口失败: " + ex.Message, ex.ToString(), "错误");
				// The exception is rethrown so QuickSheet.Execute catches it and returns an error
				// result.
				throw;
			}
		}

		private void LoadData(Document doc)
		{
			try
			{
				LoadViews(doc);
				LoadTitleBlocks(doc);
				LoadViewportTypes(doc);
			}
			catch (Exception ex)
			{
				// If one loader throws, the loaders after it are skipped.
				vm.MessageQueue?.Enqueue("加载数据失败: " + ex.Message);
			}
		}

		private void LoadViews(Document doc)
		{
			// Keeps printable, non-template views and drops sheets and the internal and browser
			// view types.
			var allViews = new FilteredElementCollector(doc)
				.OfClass(typeof(View))
				.Cast<View>()
				.Where(v =>
					v.CanBePrinted
					&& !v.IsTemplate
					&& v.ViewType != ViewType.DrawingSheet
					&& v.ViewType != ViewType.Internal
					&& v.ViewType != ViewType.ProjectBrowser
					&& v.ViewType != ViewType.SystemBrowser)
				.ToList();

			var allSchedules = new FilteredElementCollector(doc)
				.OfClass(typeof(ViewSchedule))
				.Cast<ViewSchedule>()
				.Where(s =>
					!s.IsTemplate
					&& s.Definition.ShowHeaders)
				.ToList();

			foreach (var view in allViews)
			{
				var item = new ViewItemModel
				{
					ViewId = view.Id,
					ViewName = view.Name,
					ViewType = view.ViewType.ToString(),
					IsOnSheet = false,
					CanDuplicate = false,
					IsSelected = false
				};

				// For example, a view whose parameter reads "A101" gets IsOnSheet true,
				// SheetNumber "A101" and CanDuplicate true; a missing parameter gives null and the
				// flags stay false.
				var number = view
					.GetParameters("Sheet Number")
					.FirstOrDefault()
					?.AsString();

				if (!string.IsNullOrEmpty(number) && number != "未编号")
				{
					item.IsOnSheet = true;
					item.SheetNumber = number;
					item.CanDuplicate = true;
				}

				vm.AddAvailableView(item);
			}

			// Schedules get no sheet-number check, so they always enter the list as not placed.
			foreach (var sched in allSchedules)
			{
				var item = new ViewItemModel
				{
					ViewId = sched.Id,
					ViewName = sched.Name,
					ViewType = "Schedule",
					IsOnSheet = false,
					CanDuplicate = false,
					IsSelected = false
				};

				vm.AddAvailableView(item);
			}
		}

		private void LoadTitleBlocks(Document doc)
		{
			vm.TitleBlocks.Clear();

			// Types are sorted by family name, then type name, and each is shown as "Family :
			// Type".
			var collection = new FilteredElementCollector(doc)
				.OfCategory(BuiltInCategory.OST_TitleBlocks)
				.WhereElementIsElementType()
				.Cast<FamilySymbol>()
				.OrderBy(h => h.FamilyName)
				.ThenBy(h => h.Name)
				.ToList();

			foreach (var h in collection)
			{
				vm.TitleBlocks.Add($"{h.FamilyName} : {h.Name}");
			}

			// The entry is inserted after sorting, so it stays first and index 0 selects it by
			// default.
			vm.TitleBlocks.Insert(0, "无标题栏");
			vm.SelectedTitleBlockIndex = 0;
		}

		private void LoadViewportTypes(Document doc)
		{
			vm.ViewportTypes.Clear();

			// Only the type names are kept, so these entries can be matched to types only by name.
			var collection = new FilteredElementCollector(doc)
				.OfClass(typeof(ElementType))
				.Cast<ElementType>()
				.Where(t => t.FamilyName == "Viewport")
				.OrderBy(t => t.Name)
				.ToList();

			foreach (var type in collection)
			{
				vm.ViewportTypes.Add(type.Name);
			}

			vm.ViewportTypes.Insert(0, "无标题栏");
			vm.SelectedViewportTypeIndex = 0;
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// Disposing the external event means the handler can no longer be raised once the
			// window has closed.
			vm.ExternalEvent?.Dispose();
		}
	}
}
