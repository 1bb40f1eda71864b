using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TaldaTix.Tools.WallPlaster
{
    /// <summary>
    /// 墙抹灰窗口数据：房间筛选与选择、墙体参数、预览候选线段（可置灰排除）以及创建进度
    /// </summary>
    public class WallPlasterViewModelNew : BaseViewModel
    {
        private readonly List<RoomItemModel> allRooms = new List<RoomItemModel>();
        private int selectedLevelIndex = -1;
        private int selectedWallTypeIndex = -1;
        private string searchText = "";
        private double wallHeight = 3000;
        private double offsetFromBase = 0;
        private double wallOffset = 0;
        private bool joinWalls = true;
        private bool isProcessing;
        private double currentProgress;
        private double maxProgress = 1;
        private string progressText = "";

        public WallPlasterViewModelNew()
        {
            MessageQueue = new BsToastQueue();
            PreviewCommand = new RelayCommand<object>(_ => RequestPreview());
            CreateCommand = new RelayCommand<object>(_ => RequestCreate(), new Predicate<object>(_ => !IsProcessing));
        }

        public Document Document { get; set; }

        public WallPlasterHandler Handler { get; set; }

        public ExternalEvent ExternalEvent { get; set; }

        public BsToastQueue MessageQueue { get; set; }

        public RelayCommand<object> PreviewCommand { get; }

        public RelayCommand<object> CreateCommand { get; }

        /// <summary>
        /// 文档中所有房间（未经筛选）
        /// </summary>
        public List<RoomItemModel> AllRooms => allRooms;

        /// <summary>
        /// 按标高和搜索文字筛选后的房间
        /// </summary>
        public ObservableCollection<RoomItemModel> AvailableRooms { get; } = new ObservableCollection<RoomItemModel>();

        public ObservableCollection<string> Levels { get; } = new ObservableCollection<string>();

        public ObservableCollection<string> WallTypes { get; } = new ObservableCollection<string>();

        public int SelectedLevelIndex
        {
            get => selectedLevelIndex;
            set { selectedLevelIndex = value; OnPropertyChanged(); FilterAvailableRooms(); }
        }

        public int SelectedWallTypeIndex
        {
            get => selectedWallTypeIndex;
            set { selectedWallTypeIndex = value; OnPropertyChanged(); RequestPreview(); }
        }

        public string SearchText
        {
            get => searchText;
            set { searchText = value ?? ""; OnPropertyChanged(); FilterAvailableRooms(); }
        }

        /// <summary>
        /// 墙高（mm）
        /// </summary>
        public double WallHeight
        {
            get => wallHeight;
            set { wallHeight = value; OnPropertyChanged(); RequestPreview(); }
        }

        /// <summary>
        /// 底部偏移（mm）
        /// </summary>
        public double OffsetFromBase
        {
            get => offsetFromBase;
            set { offsetFromBase = value; OnPropertyChanged(); RequestPreview(); }
        }

        /// <summary>
        /// 距房间边界的偏移（mm），0 表示取墙厚的一半
        /// </summary>
        public double WallOffset
        {
            get => wallOffset;
            set { wallOffset = value; OnPropertyChanged(); RequestPreview(); }
        }

        public bool JoinWalls
        {
            get => joinWalls;
            set { joinWalls = value; OnPropertyChanged(); }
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
        /// 预览中的候选线段（每段一面抹灰墙）
        /// </summary>
        public List<WallPlasterCandidate> Candidates { get; private set; } = new List<WallPlasterCandidate>();

        /// <summary>
        /// 所选房间的原有墙体三角面（灰色背景）
        /// </summary>
        public List<XYZ> Context { get; private set; } = new List<XYZ>();

        /// <summary>
        /// 在预览中置灰、不生成的线段
        /// </summary>
        public HashSet<string> LeftOut { get; } = new HashSet<string>();

        public string LegendKeptText => LanguageModel.Instance?.ToolForm?.WallPlasterForm?.LegendKept;

        public string LegendLeftOutText => LanguageModel.Instance?.ToolForm?.WallPlasterForm?.LegendLeftOut;

        public string LegendRoomWallsText => LanguageModel.Instance?.ToolForm?.WallPlasterForm?.LegendRoomWalls;

        /// <summary>
        /// 预览结果已更新（参数：是否重新缩放视图）
        /// </summary>
        public event Action<bool> PreviewReady;

        /// <summary>
        /// 置灰的线段有变化
        /// </summary>
        public event Action LeftOutChanged;

        public void AddAvailableRoom(RoomItemModel room)
        {
            allRooms.Add(room);
        }

        /// <summary>
        /// 按标高（第 0 项为全部标高）和搜索文字刷新可选房间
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

        public WallPlasterSettings GetSettings()
        {
            return new WallPlasterSettings
            {
                Rooms = allRooms.Where(r => r.IsSelected).ToList(),
                WallType = selectedWallTypeIndex >= 0 && selectedWallTypeIndex < WallTypes.Count ? WallTypes[selectedWallTypeIndex] : null,
                WallHeight = wallHeight,
                OffsetFromBase = offsetFromBase,
                WallOffset = wallOffset,
                JoinWalls = joinWalls
            };
        }

        /// <summary>
        /// 请求 Revit 重新计算预览
        /// </summary>
        public void RequestPreview()
        {
            if (Handler == null || ExternalEvent == null) return;
            Handler.RequestPreview(GetSettings());
            ExternalEvent.Raise();
        }

        /// <summary>
        /// 请求 Revit 按当前设置创建抹灰墙（置灰的线段除外）
        /// </summary>
        public void RequestCreate()
        {
            var settings = GetSettings();
            if (settings.Rooms.Count == 0)
            {
                MessageQueue?.Enqueue(LanguageModel.Instance?.ToolForm?.WallPlasterForm?.PreviewEmpty);
                return;
            }
            if (Handler == null || ExternalEvent == null) return;
            Handler.RequestCreate(settings, LeftOut.ToList());
            ExternalEvent.Raise();
        }

        /// <summary>
        /// 点击线段：在置灰与保留之间切换
        /// </summary>
        public void ToggleCandidate(string key)
        {
            if (key == null) return;
            if (!LeftOut.Remove(key)) LeftOut.Add(key);
            LeftOutChanged?.Invoke();
        }

        public void OnPreviewReady(List<WallPlasterCandidate> candidates, List<XYZ> context, List<string> problems)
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
        /// 创建完成：清除置灰并刷新预览
        /// </summary>
        public void OnCreated()
        {
            LeftOut.Clear();
            RequestPreview();
        }
    }
}
