/*
 * Fills in the room, settings and handler hooks of the shared plaster view model for walls, and
 * adds the wall type, height, offset and join options. Changing the type, height or offset asks
 * for a new preview at once. JoinWalls only reaches Revit through GetSettings when creating.
 * GetSettings takes a snapshot of every selected room in AllRooms together with these values, and
 * that snapshot is passed to the Handler for both preview and creation.
 */
using TaldaTix.Language;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TaldaTix.Tools.WallPlaster
{
    /// <summary>
    /// 墙抹灰窗口数据：房间筛选与选择、墙体参数、预览候选线段（可置灰排除）以及创建进度
    /// </summary>
    public class WallPlasterViewModelNew : PlasterViewModelBase<RoomItemModel, WallPlasterCandidate, WallPlasterSettings>
    {
        /// <summary>
        /// -1 means no type is chosen; GetSettings then sends a null WallType.
        /// </summary>
        private int selectedWallTypeIndex = -1;
        private double wallHeight = 3000;
        private double wallOffset = 0;
        private bool joinWalls = true;

        public WallPlasterHandler Handler { get; set; }

        public ObservableCollection<string> WallTypes { get; } = new ObservableCollection<string>();

        public int SelectedWallTypeIndex
        {
            get => selectedWallTypeIndex;
            // RequestPreview returns without doing anything until both Handler and ExternalEvent
            // are set, so values assigned while the window is being filled do not raise events.
            set { selectedWallTypeIndex = value; OnPropertyChanged(); RequestPreview(); }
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
            // No preview is requested here; the value is picked up only when RequestCreate calls
            // GetSettings.
            set { joinWalls = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Each legend text is null if any step of the language chain is missing.
        /// </summary>
        public string LegendKeptText => LanguageModel.Instance?.ToolForm?.WallPlasterForm?.LegendKept;

        public string LegendLeftOutText => LanguageModel.Instance?.ToolForm?.WallPlasterForm?.LegendLeftOut;

        public string LegendRoomWallsText => LanguageModel.Instance?.ToolForm?.WallPlasterForm?.LegendRoomWalls;

        protected override bool HasHandler => Handler != null;

        protected override string PreviewEmptyText => LanguageModel.Instance?.ToolForm?.WallPlasterForm?.PreviewEmpty;

        protected override string LevelName(RoomItemModel room) => room.LevelName;

        /// <summary>
        /// The search runs over "number name". For example, room "101" named "Kitchen" gives "101
        /// Kitchen", so the search "1 kit" matches it case-insensitively.
        /// </summary>
        protected override string SearchedText(RoomItemModel room) => room.RoomNumber + " " + room.RoomName;

        /// <summary>
        /// A count of zero makes RequestCreate show PreviewEmptyText and skip creation.
        /// </summary>
        protected override int RoomCount(WallPlasterSettings settings) => settings.Rooms.Count;

        protected override void HandPreview(WallPlasterSettings settings) => Handler.RequestPreview(settings);

        protected override void HandCreate(WallPlasterSettings settings, List<string> leftOut) => Handler.RequestCreate(settings, leftOut);

        public override WallPlasterSettings GetSettings()
        {
            // Rooms come from AllRooms, not AvailableRooms, so a selected room that the level or
            // search filter hides is still included. An index outside WallTypes yields null; for
            // example, index 2 with two types gives null.
            return new WallPlasterSettings
            {
                Rooms = AllRooms.Where(r => r.IsSelected).ToList(),
                WallType = selectedWallTypeIndex >= 0 && selectedWallTypeIndex < WallTypes.Count ? WallTypes[selectedWallTypeIndex] : null,
                WallHeight = wallHeight,
                OffsetFromBase = OffsetFromBase,
                WallOffset = wallOffset,
                JoinWalls = joinWalls
            };
        }
    }
}
