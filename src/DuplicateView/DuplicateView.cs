/*
 * Copies chosen sheet content onto other sheets in a Revit document. The command collects every
 * sheet, reads the current selection for viewports, schedule instances and text notes, and opens a
 * dialog whose view model lists the sheets with check boxes. The view model holds the same
 * SheetModel objects the command built, so the Check flags its commands set in the dialog are what
 * Execute reads afterwards. After the dialog returns true, each checked sheet gets a copy of each
 * selected item at the same sheet position, inside one transaction.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using TaldaTix.Models.RevitCommand;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static TaldaTix.Models.RevitCommandErrorCode.RevitCommandErrorCode;


namespace TaldaTix.Tools.DuplicateView
{
    /// <summary>
    /// Manual mode lets the command open and commit its own transaction, which happens only after
    /// the dialog is confirmed.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class DuplicateView : RevitBaseCommand
    {
        public override IRevitBaseCommandResult Execute()
        {
            // OfClass(typeof(ViewSheet)) returns only sheets, so the cast never yields null; the
            // sheet holding the selection is listed too and can be a target.
            var listViewSheet = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).ToElements().Select(e => e as ViewSheet).ToList();
            
            // With no sheets there is nothing to place onto, so the command stops before looking
            // at the selection.
            if (!listViewSheet.Any())
            {
                return this.ErrorResult(DONT_HAVE_ANY_VIEW_SHEET);
            }
            else
            {
                // Each sheet starts unchecked; the dialog edits these same objects, so nothing has
                // to be copied back.
                var listSheetModel = new ObservableCollection<SheetModel>();

                foreach (var viewSheet in listViewSheet)
                {
                    var sheet = new SheetModel();
                    sheet.Check = false;
                    sheet.ViewSheet = viewSheet;
                    listSheetModel.Add(sheet);
                }

                var selected = uiDoc.Selection.GetElementIds().Select(id => doc.GetElement(id)).ToList();

                var viewportSelected = selected.Where(element => element is Viewport).ToList().Select(element => element as Viewport).ToList();

                var scheduleSheetInstanceSelected = selected.Where(element => element is ScheduleSheetInstance).ToList().Select(element=>element as ScheduleSheetInstance).ToList();

                var textNotesSelected = selected.Where(element => element is TextNote).ToList().Select(element => element as TextNote).ToList();

                // If none of the three kinds is selected, for example only a wall, there is
                // nothing to copy.
                if (!viewportSelected.Any() && !scheduleSheetInstanceSelected.Any() && !textNotesSelected.Any())
                {
                    return this.ErrorResult(SELECT_VIEW_BEFORE_RUN);
                }

                var viewModel = new DuplicateViewViewModel(listSheetModel);

                var frm = new frmDuplicateView(viewModel);
                frm.ShowDialog();

                // Cancelling, or confirming with no sheet checked, returns OkResult without
                // opening a transaction or changing the document.
                if (frm.DialogResult == true)
                {
                    var listSelected = frm.viewModel.ListSheet.Where(sheet => sheet.Check).ToList();

                    if (listSelected.Any())
                    {
                        t.Start("Duplicate");

                        // Every selected item goes onto every checked sheet: two sheets and three
                        // viewports give six new viewports.
                        foreach (var sheet in listSelected)
                        {
                            if (viewportSelected.Any())
                            {
                                foreach (var viewport in viewportSelected)
                                {
                                    var viewportType = doc.GetElement(viewport.GetTypeId()) as ElementType;

                                    var view = doc.GetElement(viewport.ViewId) as View;

                                    try
                                    {
                                        // Placing the same view throws when Revit won't allow that
                                        // view on another sheet, for example one already placed;
                                        // ChangeTypeId gives the new viewport the source
                                        // viewport's type.
                                        Viewport.Create(doc, sheet.ViewSheet.Id, view.Id, viewport.GetBoxCenter()).ChangeTypeId(viewportType.Id);
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            // The fallback places a duplicate view that keeps the
                                            // original's detailing; if this also throws, that
                                            // viewport is skipped and the loop goes on.
                                            var viewDuplicate = view.Duplicate(ViewDuplicateOption.WithDetailing);
                                            Viewport.Create(doc, sheet.ViewSheet.Id, viewDuplicate, viewport.GetBoxCenter()).ChangeTypeId(viewportType.Id);
                                        }
                                        catch { }
                                    }
                                }
                            }

                            if (scheduleSheetInstanceSelected.Any())
                            {
                                foreach (var scheduleSheetInstance in scheduleSheetInstanceSelected)
                                {
                                    try
                                    {
                                        var viewSchedule = doc.GetElement(scheduleSheetInstance.ScheduleId) as ViewSchedule;
                                        // The same schedule is placed again at the source
                                        // instance's point; an instance that can't be created is
                                        // skipped.
                                        ScheduleSheetInstance.Create(doc, sheet.ViewSheet.Id, viewSchedule.Id, scheduleSheetInstance.Point);
                                    }
                                    catch { }
                                }
                            }

                            if (textNotesSelected.Any())
                            {
                                foreach (var textNote in textNotesSelected)
                                {
                                    try
                                    {
                                        var textNoteType = doc.GetElement(textNote.GetTypeId());
                                        // The note is created in the target sheet at the source
                                        // coordinates, with the source text and note type.
                                        TextNote.Create(doc, sheet.ViewSheet.Id, textNote.Coord, textNote.Text, textNoteType.Id);
                                    }
                                    catch { }
                                }
                            }
                        }

                        t.Commit();
                    }
                }
            }

            return this.OkResult();
        }
    }


    /// <summary>
    /// Backs the dialog with the shared sheet list, the select-all flag and the commands the window
    /// binds to.
    /// </summary>
    public class DuplicateViewViewModel : BaseViewModel
    {
        private string buttonName = LanguageModel.Instance.ToolForm.DuplicateViewForm.CommandButton;
        private ICommand createCommand;
        private ICommand checkAllCommand;
        private ICommand checkMultipleCommand;
        private ObservableCollection<SheetModel> listSheet;
        private bool checkAll;

        public ICommand CreateCommand { get => createCommand; set => createCommand = value; }
        public ICommand CheckAllCommand { get => checkAllCommand; set => checkAllCommand = value; }
        public ICommand CheckMultipleCommand { get => checkMultipleCommand; set => checkMultipleCommand = value; }
        public ObservableCollection<SheetModel> ListSheet { get => listSheet; set { listSheet = value; OnPropertyChanged(nameof(ListSheet)); } }
        public bool CheckAll { get => checkAll; set { checkAll = value; OnPropertyChanged(nameof(CheckAll)); } }
        public string ButtonName { get => buttonName; set => buttonName = value; }
        

        public DuplicateViewViewModel(ObservableCollection<SheetModel> _listSheet)
        {
            // The commands are typed for the dialog window; CreateAction casts its parameter to
            // Window, so the view must pass the window as the command parameter.
            CreateCommand = new RelayCommand<frmDuplicateView>(CreateAction);
            CheckAllCommand = new RelayCommand<frmDuplicateView>(_ => CheckAllAction());
            CheckMultipleCommand = new RelayCommand<frmDuplicateView>(CheckMultipleAction);
            ListSheet = _listSheet;
        }

        /// <summary>
        /// DialogResult true is what Execute tests after ShowDialog returns; a null or non-window
        /// parameter throws here.
        /// </summary>
        private void CreateAction(object p)
        {
            (p as System.Windows.Window).DialogResult = true;
            (p as System.Windows.Window).Close();
        }

        /// <summary>
        /// Applies the current CheckAll value to every sheet; it reads the property, not a command
        /// parameter.
        /// </summary>
        private void CheckAllAction()
        {
            if (CheckAll)
            {
                foreach (var item in ListSheet)
                {
                    item.Check = true;
                }
            }
            else
            {
                foreach (var item in ListSheet)
                {
                    item.Check = false;
                }
            }
        }

        private void CheckMultipleAction(object p)
        {
            // The parameter must be a two-element array of the selected rows and a bool, for
            // example {rows, true} checks those rows; any other shape throws a cast exception.
            object[] myobjectarray = (object[])p;
            var items = (System.Collections.IList)myobjectarray[0];
            var check = (bool)myobjectarray[1];

            var listSelected = items.Cast<SheetModel>();

            foreach (var item in listSelected)
            {
                if (check)
                {
                    item.Check = true;
                }
                else
                {
                    item.Check = false;
                }
            }

        }
    }
}
