/*
 * Backs the export dialog. It wraps each schedule with its body row count, keeps the tick state,
 * folder and merge choice, and builds the summary text from them. Ticking any item raises a change
 * of SummaryText through handlers hooked in the constructor. Export checks the selection, then
 * that the folder is given and exists, and hands off to ScheduleExcelExporter. It then reports,
 * offers to open the result and closes the window.
 */
using Autodesk.Revit.DB;
using TaldaTix.Controls;
using TaldaTix.Language;
using TaldaTix.Language.Tool_Form;
using TaldaTix.Models.MVVM;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace TaldaTix.Tools.ExportToExcel
{
    public class ScheduleItemModel : BaseViewModel
    {
        private bool isSelected;

        public bool IsSelected
        {
            get => isSelected;
            // Raising the change here is what feeds the per-item handler that keeps SummaryText
            // current.
            set { isSelected = value; OnPropertyChanged(nameof(IsSelected)); }
        }

        public ViewSchedule Schedule { get; set; }

        public string ScheduleName => Schedule.Name;

        public int Rows { get; set; }
    }

    public class ExportToExcelViewModel : BaseViewModel
    {
        private readonly string documentTitle;
        private string folderPath;
        /// <summary>
        /// Starts true, so a new dialog defaults to one workbook with a sheet for each schedule.
        /// </summary>
        private bool isOneFileWithSheets = true;
        private bool checkAll;

        public ExcelFormModel Strings => LanguageModel.Instance.ToolForm.ExcelForm;

        public ObservableCollection<ScheduleItemModel> Schedules { get; set; }

        public string FolderPath
        {
            get => folderPath;
            set { folderPath = value; OnPropertyChanged(nameof(FolderPath)); }
        }

        public bool IsOneFileWithSheets
        {
            get => isOneFileWithSheets;
            // SummaryText depends on this flag, so its change is raised as well.
            set { isOneFileWithSheets = value; OnPropertyChanged(nameof(IsOneFileWithSheets)); OnPropertyChanged(nameof(SummaryText)); }
        }

        public bool CheckAll
        {
            get => checkAll;
            set
            {
                checkAll = value;
                // Each item raises its own change here, so SummaryText is raised once per item and
                // once more below.
                foreach (var item in Schedules) item.IsSelected = value;
                OnPropertyChanged(nameof(CheckAll));
                OnPropertyChanged(nameof(SummaryText));
            }
        }

        /// <summary>
        /// What the export will write, for the ticked schedules.
        /// </summary>
        public string SummaryText
        {
            get
            {
                // Example: two ticked with merging off gives WillCreateMultiple; any nonzero count
                // with merging on gives WillCreateMerged.
                int count = Schedules.Count(x => x.IsSelected);
                if (count == 0) return Strings.NoSchedulesSelected;
                if (IsOneFileWithSheets) return Strings.WillCreateMerged;
                return count == 1 ? Strings.WillCreateSingle : Strings.WillCreateMultiple;
            }
        }

        public ICommand BrowseCommand { get; set; }
        public ICommand ExportCommand { get; set; }

        public ExportToExcelViewModel(List<ViewSchedule> listSchedule, string documentTitle)
        {
            this.documentTitle = documentTitle;
            // Row counts are read once, when the dialog is built.
            Schedules = new ObservableCollection<ScheduleItemModel>(listSchedule.Select(x => new ScheduleItemModel
            {
                Schedule = x,
                Rows = ScheduleExcelExporter.GetRowCount(x)
            }));
            foreach (var item in Schedules)
            {
                // Hooks each item so that ticking a single box in the list also refreshes the
                // summary.
                item.PropertyChanged += (s, e) => OnPropertyChanged(nameof(SummaryText));
            }
            BrowseCommand = new RelayCommand<object>(Browse);
            // The export command's parameter is the window itself, which Export closes at the end.
            ExportCommand = new RelayCommand<frmExportToExcel>(Export);
        }

        private void Browse(object obj)
        {
            var dialog = new Microsoft.Win32.OpenFolderDialog();
            // ShowDialog returns a nullable bool, so only a confirmed pick changes FolderPath;
            // cancelling keeps the previous value.
            if (dialog.ShowDialog() == true)
            {
                FolderPath = dialog.FolderName;
            }
        }

        private void Export(frmExportToExcel window)
        {
            var selected = Schedules.Where(x => x.IsSelected).Select(x => x.Schedule).ToList();
            if (selected.Count == 0)
            {
                BsDialog.Warn(Strings.NoSchedulesSelectedMessage, Strings.NoSchedulesSelectedTitle);
                return;
            }
            // Checks run in order: nothing ticked, blank path, missing folder. Each shows a
            // warning and returns with the dialog still open.
            if (string.IsNullOrWhiteSpace(FolderPath))
            {
                BsDialog.Warn(Strings.FolderPathRequiredMessage, Strings.FolderPathRequired);
                return;
            }
            if (!Directory.Exists(FolderPath))
            {
                BsDialog.Warn(Strings.InvalidFolderPathMessage, Strings.InvalidFolderPath);
                return;
            }

            var files = ScheduleExcelExporter.Export(selected, FolderPath, IsOneFileWithSheets, documentTitle);
            string schedules = selected.Count == 1 ? Strings.SchedulesSingular : Strings.SchedulesPlural;
            BsDialog.Show($"{Strings.SuccessfullyExported} {selected.Count} {schedules}", Strings.ExportComplete, BsTone.Ok);

            // One file written (merge mode, or one ticked schedule) opens that file; several open
            // the folder instead.
            string open = files.Count == 1 ? files[0] : FolderPath;
            if (BsDialog.Confirm(files.Count == 1 ? Strings.OpenFileQuestion : Strings.OpenFolderQuestion, Strings.ExportComplete))
            {
                // UseShellExecute lets the shell open the path with its associated program, or
                // open the folder.
                Process.Start(new ProcessStartInfo(open) { UseShellExecute = true });
            }
            // The window closes only after a successful export; every warning path above returns
            // before this.
            window.DialogResult = true;
            window.Close();
        }
    }
}
