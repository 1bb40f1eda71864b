using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TaldaTix.Tools.FloorPlaster
{
    /// <summary>
    /// Data of the floor plaster window: room filter and choice, floor type and offset, the preview's
    /// candidates (one a room, which can be left out) and the creation progress.
    /// </summary>
    public class FloorPlasterViewModelNew : BaseViewModel
    {
        private readonly List<RoomItemModel> allRooms = new List<RoomItemModel>();
        private int selectedLevelIndex = -1;
        private int selectedFloorTypeIndex = -1;
        private string searchText = "";
        private double offsetFromBase = 0;
        private bool isProcessing;
        private double currentProgress;
        private double maxProgress = 1;
        private string progressText = "";

        public FloorPlasterViewModelNew()
        {
            MessageQueue = new BsToastQueue();
            PreviewCommand = new RelayCommand<object>(_ => RequestPreview());
            CreateCommand = new RelayCommand<object>(_ => RequestCreate(), new Predicate<object>(_ => !IsProcessing));
        }

        public Document Document { get; set; }

        public FloorPlasterHandler Handler { get; set; }

        public ExternalEvent ExternalEvent { get; set; }

        public BsToastQueue MessageQueue { get; set; }

        public RelayCommand<object> PreviewCommand { get; }

        public RelayCommand<object> CreateCommand { get; }

        /// <summary>
        /// Every room of the document (unfiltered).
        /// </summary>
        public List<RoomItemModel> AllRooms => allRooms;

        /// <summary>
        /// The rooms the level and the search text let through.
        /// </summary>
        public ObservableCollection<RoomItemModel> AvailableRooms { get; } = new ObservableCollection<RoomItemModel>();

        public ObservableCollection<string> Levels { get; } = new ObservableCollection<string>();

        public ObservableCollection<string> FloorTypes { get; } = new ObservableCollection<string>();

        public int SelectedLevelIndex
        {
            get => selectedLevelIndex;
            set { selectedLevelIndex = value; OnPropertyChanged(); FilterAvailableRooms(); }
        }

        public int SelectedFloorTypeIndex
        {
            get => selectedFloorTypeIndex;
            set { selectedFloorTypeIndex = value; OnPropertyChanged(); RequestPreview(); }
        }

        public string SearchText
        {
            get => searchText;
            set { searchText = value ?? ""; OnPropertyChanged(); FilterAvailableRooms(); }
        }

        /// <summary>
        /// Offset of the plaster top from the level (mm).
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
        /// The preview's candidates (one plaster floor a room).
        /// </summary>
        public List<FloorPlasterCandidate> Candidates { get; private set; } = new List<FloorPlasterCandidate>();

        /// <summary>
        /// Triangles of the walls around the chosen rooms (grey context).
        /// </summary>
        public List<XYZ> Context { get; private set; } = new List<XYZ>();

        /// <summary>
        /// Candidates left out in the preview: no floor is made for them.
        /// </summary>
        public HashSet<string> LeftOut { get; } = new HashSet<string>();

        public string LegendKeptText => LanguageModel.Instance?.ToolForm?.FloorPlasterForm?.LegendKept;

        public string LegendLeftOutText => LanguageModel.Instance?.ToolForm?.FloorPlasterForm?.LegendLeftOut;

        public string LegendRoomWallsText => LanguageModel.Instance?.ToolForm?.FloorPlasterForm?.LegendRoomWalls;

        /// <summary>
        /// The preview changed (argument: whether the camera should fit it again).
        /// </summary>
        public event Action<bool> PreviewReady;

        /// <summary>
        /// The left-out candidates changed.
        /// </summary>
        public event Action LeftOutChanged;

        public void AddAvailableRoom(RoomItemModel room)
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
            foreach (var room in allRooms.Where(r => level == null || r.LevelName == level)
                         .Where(r => (r.RoomNumber + " " + r.RoomName).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                AvailableRooms.Add(room);
            }
        }

        public FloorPlasterSettings GetSettings()
        {
            return new FloorPlasterSettings
            {
                Rooms = allRooms.Where(r => r.IsSelected).ToList(),
                FloorType = selectedFloorTypeIndex >= 0 && selectedFloorTypeIndex < FloorTypes.Count ? FloorTypes[selectedFloorTypeIndex] : null,
                OffsetFromBase = offsetFromBase
            };
        }

        /// <summary>
        /// Asks Revit to compute the preview again.
        /// </summary>
        public void RequestPreview()
        {
            if (Handler == null || ExternalEvent == null) return;
            Handler.RequestPreview(GetSettings());
            ExternalEvent.Raise();
        }

        /// <summary>
        /// Asks Revit to create the plaster floors (left-out rooms excepted).
        /// </summary>
        public void RequestCreate()
        {
            var settings = GetSettings();
            if (settings.Rooms.Count == 0)
            {
                MessageQueue?.Enqueue(LanguageModel.Instance?.ToolForm?.FloorPlasterForm?.PreviewEmpty);
                return;
            }
            if (Handler == null || ExternalEvent == null) return;
            Handler.RequestCreate(settings, LeftOut.ToList());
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

        public void OnPreviewReady(List<FloorPlasterCandidate> candidates, List<XYZ> context, List<string> problems)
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
