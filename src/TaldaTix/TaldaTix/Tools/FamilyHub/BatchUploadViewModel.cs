/*
 * Drives a batch family upload window by handing work to Revit through an external event and
 * getting results back through callbacks on the shared request handler. Scanning and uploading
 * follow the same order: set IsProcessing, assign the handler callback, make the request, then
 * raise the event. Each callback runs off the window's thread, so it marshals onto the owner
 * window's dispatcher before touching bound properties. Derived properties such as CanUpload,
 * IsEnabled and the button text are recomputed on read, so every setter and item selection change
 * raises change notices for them by hand.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Autodesk.Revit.UI;
using TaldaTix.Models;
using TaldaTix.Models.FamilyHub;
using TaldaTix.Models.ModelessDialog;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.InternalExternalEvent;

namespace TaldaTix.Tools.FamilyHub
{
    public class BatchUploadViewModel : BaseViewModel
    {
        private RequestHandler _requestHandler;
        private ExternalEvent _exEvent;
        private bool _isProcessing;
        private string _progressText = "Klar — skann Revit-modellen for familier...";
        private ObservableCollection<BatchFamilyItem> _scannedFamilies = new();
        private bool _hasScanned;

        // ── Log output ────────────────────────────────────
        private ObservableCollection<string> _logEntries = new();
        public ObservableCollection<string> LogEntries
        {
            get => _logEntries;
            set { _logEntries = value; OnPropertyChanged(nameof(LogEntries)); }
        }

        /// <summary>
        /// Rebuilt from the whole collection on each read, so AddLog and StartUpload raise its
        /// change notice themselves; adding to or clearing LogEntries does not notify LogText.
        /// </summary>
        public string LogText => string.Join(Environment.NewLine, LogEntries);

        /// <summary>
        /// Formats one line with the local time, for example "[14:05:09] [OK] Door_A: Lastet opp",
        /// appends it, and then refreshes LogText.
        /// </summary>
        public void AddLog(string level, string familyName, string message)
        {
            string entry = $"[{DateTime.Now:HH:mm:ss}] [{level}] {familyName}: {message}";
            LogEntries.Add(entry);
            OnPropertyChanged(nameof(LogText));
        }

        public bool IsProcessing
        {
            get => _isProcessing;
            set
            {
                _isProcessing = value;
                OnPropertyChanged(nameof(IsProcessing));
                OnPropertyChanged(nameof(CanUpload));
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public string ProgressText
        {
            get => _progressText;
            set { _progressText = value; OnPropertyChanged(nameof(ProgressText)); }
        }

        public ObservableCollection<BatchFamilyItem> ScannedFamilies
        {
            get => _scannedFamilies;
            set { _scannedFamilies = value; OnPropertyChanged(nameof(ScannedFamilies)); }
        }

        public bool HasScanned
        {
            get => _hasScanned;
            set
            {
                _hasScanned = value;
                OnPropertyChanged(nameof(HasScanned));
                OnPropertyChanged(nameof(CanUpload));
                OnPropertyChanged(nameof(IsEnabled));
                OnPropertyChanged(nameof(SelectedCount));
                OnPropertyChanged(nameof(UploadButtonText));
            }
        }

        /// <summary>
        /// Counted on every read, for example 3 of 10 items selected gives 3 and the button text
        /// "Last opp valgte (3)".
        /// </summary>
        public int SelectedCount => ScannedFamilies.Count(f => f.IsSelected);

        public bool CanUpload => HasScanned && !IsProcessing && SelectedCount > 0;

        public string UploadButtonText => $"Last opp valgte ({SelectedCount})";

        /// <summary>
        /// Before a scan the control is enabled whenever nothing is running; after a scan it also
        /// needs at least one selected family.
        /// </summary>
        public bool IsEnabled => !HasScanned ? !IsProcessing : CanUpload && !IsProcessing;

        public BatchUploadViewModel(ExternalEvent exEvent, RequestHandler handler)
        {
            _exEvent = exEvent;
            _requestHandler = handler;
        }

        public void ScanFamilies(Window owner)
        {
            IsProcessing = true;
            ProgressText = "Skanner Revit-modell for familier...";

            // Assigned before the request is made so the handler finds the callback when Revit
            // runs the event, and it replaces any callback from an earlier scan.
            _requestHandler.OnScanComplete = (families) =>
            {
                owner.Dispatcher.Invoke(() =>
                {
                    ScannedFamilies = new ObservableCollection<BatchFamilyItem>(families);

                    // Subscribe to selection changes for button text update
                    foreach (var f in ScannedFamilies)
                    {
                        // Ticking or clearing an item changes SelectedCount, so the item events
                        // are what keep the upload button and its count current.
                        f.PropertyChanged += OnFamilyItemPropertyChanged;
                    }

                    HasScanned = true;
                    IsProcessing = false;
                    // HasScanned is set before IsProcessing is cleared, so CanUpload and IsEnabled
                    // are evaluated with the new scan state when the work ends.
                    ProgressText = $"{families.Count} familier funnet";
                });
            };
            _requestHandler.Request.Make(RequestId.ScanDocumentFamilies);
            _exEvent.Raise();
        }

        /// <summary>
        /// Only IsSelected changes affect the selection-derived properties; other item property
        /// changes are ignored.
        /// </summary>
        private void OnFamilyItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BatchFamilyItem.IsSelected))
            {
                OnPropertyChanged(nameof(SelectedCount));
                OnPropertyChanged(nameof(IsEnabled));
                OnPropertyChanged(nameof(UploadButtonText));
                OnPropertyChanged(nameof(CanUpload));
            }
        }

        public void SelectAll()
        {
            foreach (var f in ScannedFamilies)
            {
                f.IsSelected = true;
            }
        }

        public void DeselectAll()
        {
            foreach (var f in ScannedFamilies)
            {
                f.IsSelected = false;
            }
        }

        public void StartUpload(Window owner)
        {
            IsProcessing = true;
            ProgressText = "Starter opplasting...";
            // Clearing the collection does not notify LogText, so the next line refreshes the text
            // view.
            LogEntries.Clear();
            OnPropertyChanged(nameof(LogText));

            // A snapshot list of the ticked items at this moment; selection changes after this
            // call do not alter the batch being uploaded.
            _requestHandler.SelectedFamilies = ScannedFamilies
                .Where(f => f.IsSelected)
                .ToList();

            // Called once per progress step with a family name, a status text, a level and whether
            // work is still running.
            _requestHandler.OnBatchUploadProgress = (familyName, status, level, inProgress) =>
            {
                owner.Dispatcher.Invoke(() =>
                {
                    ProgressText = status;

                    // Log entry
                    if (familyName != null)
                    {
                        AddLog(level, familyName, status);
                    }

                    // The final call has inProgress false, which ends processing and adds one
                    // summary line.
                    if (!inProgress)
                    {
                        IsProcessing = false;
                        AddLog("OK", "Opplasting", status);
                    }
                });
            };
            _requestHandler.Request.Make(RequestId.BatchUploadFamilies);
            _exEvent.Raise();
        }
    }
}
