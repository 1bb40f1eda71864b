using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.PlasterPreview;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TaldaTix.Tools
{
    /// <summary>
    /// What the wall and floor plaster windows share: room filter and choice, base offset, the preview's
    /// candidates (which can be left out), the requests to Revit and the creation progress.
    /// </summary>
    public abstract class PlasterViewModelBase<TRoom, TCandidate, TSettings> : BaseViewModel where TCandidate : PlasterCandidate
    {
        private readonly List<TRoom> allRooms = new List<TRoom>();
        private int selectedLevelIndex = -1;
        private string searchText = "";
        private double offsetFromBase = 0;
        private bool isProcessing;
        private double currentProgress;
        private double maxProgress = 1;
        private string progressText = "";

        protected PlasterViewModelBase()
        {
            MessageQueue = new BsToastQueue();
            PreviewCommand = new RelayCommand<object>(_ => RequestPreview());
            CreateCommand = new RelayCommand<object>(_ => RequestCreate(), new Predicate<object>(_ => !IsProcessing));
        }

        public Document Document { get; set; }

        public ExternalEvent ExternalEvent { get; set; }

        public BsToastQueue MessageQueue { get; set; }

        public RelayCommand<object> PreviewCommand { get; }

        public RelayCommand<object> CreateCommand { get; }

        /// <summary>
        /// Every room of the document (unfiltered).
        /// </summary>
        public List<TRoom> AllRooms => allRooms;

        /// <summary>
        /// The rooms the level and the search text let through.
        /// </summary>
        public ObservableCollection<TRoom> AvailableRooms { get; } = new ObservableCollection<TRoom>();

        public ObservableCollection<string> Levels { get; } = new ObservableCollection<string>();

        public int SelectedLevelIndex
        {
            get => selectedLevelIndex;
            set { selectedLevelIndex = value; OnPropertyChanged(); FilterAvailableRooms(); }
        }

        public string SearchText
        {
            get => searchText;
            set { searchText = value ?? ""; OnPropertyChanged(); FilterAvailableRooms(); }
        }

        /// <summary>
        /// Offset from the level (mm).
        /// </summary>
        public double OffsetFromBase
        {
            get => offsetFromBase;
            set { offsetFromBase = value; OnPropertyChanged(); RequestPreview(); }
        }

        public bool IsProcessing
        {
            get => isProcessing;
            set { isProcessing = value; OnPropertyChanged(); }
        }

        public double CurrentProgress
        {
            get => currentProgress;
            set { currentProgress = value; OnPropertyChanged(); }
        }

        public double MaxProgress
        {
            get => maxProgress;
            set { maxProgress = value; OnPropertyChanged(); }
        }

        public string ProgressText
        {
            get => progressText;
            set { progressText = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The preview's candidates.
        /// </summary>
        public List<TCandidate> Candidates { get; private set; } = new List<TCandidate>();

        /// <summary>
        /// Triangles of the walls around the chosen rooms (grey context).
        /// </summary>
        public List<XYZ> Context { get; private set; } = new List<XYZ>();

        /// <summary>
        /// Candidates left out in the preview: nothing is made for them.
        /// </summary>
        public HashSet<string> LeftOut { get; } = new HashSet<string>();

        /// <summary>
        /// The preview changed (argument: whether the camera should fit it again).
        /// </summary>
        public event Action<bool> PreviewReady;

        /// <summary>
        /// The left-out candidates changed.
        /// </summary>
        public event Action LeftOutChanged;

        /// <summary>
        /// Whether a handler is there to take the requests.
        /// </summary>
        protected abstract bool HasHandler { get; }

        /// <summary>
        /// The text shown when no room is chosen.
        /// </summary>
        protected abstract string PreviewEmptyText { get; }

        protected abstract string LevelName(TRoom room);

        /// <summary>
        /// The text of a room the search looks in.
        /// </summary>
        protected abstract string SearchedText(TRoom room);

        protected abstract int RoomCount(TSettings settings);

        protected abstract void HandPreview(TSettings settings);

        protected abstract void HandCreate(TSettings settings, List<string> leftOut);

        public abstract TSettings GetSettings();

        public void AddAvailableRoom(TRoom room)
        {
            allRooms.Add(room);
        }

        /// <summary>
        /// Refreshes the rooms by level (item 0 is every level) and search text.
        /// </summary>
        public void FilterAvailableRooms()
        {
            string level = selectedLevelIndex > 0 && selectedLevelIndex < Levels.Count ? Levels[selectedLevelIndex] : null;
            AvailableRooms.Clear();
            foreach (var room in allRooms.Where(r => level == null || LevelName(r) == level)
                         .Where(r => SearchedText(r).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                AvailableRooms.Add(room);
            }
        }

        /// <summary>
        /// Asks Revit to compute the preview again.
        /// </summary>
        public void RequestPreview()
        {
            if (!HasHandler || ExternalEvent == null) return;
            HandPreview(GetSettings());
            ExternalEvent.Raise();
        }

        /// <summary>
        /// Asks Revit to create with the current settings (left-out candidates excepted).
        /// </summary>
        public void RequestCreate()
        {
            var settings = GetSettings();
            if (RoomCount(settings) == 0)
            {
                MessageQueue?.Enqueue(PreviewEmptyText);
                return;
            }
            if (!HasHandler || ExternalEvent == null) return;
            HandCreate(settings, LeftOut.ToList());
            ExternalEvent.Raise();
        }

        /// <summary>
        /// A click on a candidate leaves it out or takes it back.
        /// </summary>
        public void ToggleCandidate(string key)
        {
            if (key == null) return;
            if (!LeftOut.Remove(key)) LeftOut.Add(key);
            LeftOutChanged?.Invoke();
        }

        public void OnPreviewReady(List<TCandidate> candidates, List<XYZ> context, List<string> problems)
        {
            bool fit = !candidates.Select(c => c.Group).Distinct().OrderBy(g => g)
                .SequenceEqual(Candidates.Select(c => c.Group).Distinct().OrderBy(g => g));
            Candidates = candidates;
            Context = context;
            LeftOut.RemoveWhere(key => candidates.All(c => c.Key != key));
            foreach (var problem in problems) MessageQueue?.Enqueue(problem);
            PreviewReady?.Invoke(fit);
        }

        public void OnPreviewFailed(string message)
        {
            MessageQueue?.Enqueue(message);
        }

        /// <summary>
        /// Created: clears the left-out set and refreshes the preview.
        /// </summary>
        public void OnCreated()
        {
            LeftOut.Clear();
            RequestPreview();
        }
    }
}
