/*
 * Binds the floor plaster window to FloorPlasterHandler by filling in the room-specific hooks of
 * PlasterViewModelBase. Room filtering uses the level name and a "number name" search text.
 * Preview and create requests go to Handler. GetSettings packs the ticked rooms, the chosen floor
 * type name and the offset. Changing the floor type asks for a fresh preview straight away.
 */
using TaldaTix.Language;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TaldaTix.Tools.FloorPlaster
{
    /// <summary>
    /// Data of the floor plaster window: room filter and choice, floor type and offset, the preview's
    /// candidates (one a room, which can be left out) and the creation progress.
    /// </summary>
    public class FloorPlasterViewModelNew : PlasterViewModelBase<RoomItemModel, FloorPlasterCandidate, FloorPlasterSettings>
    {
        /// <summary>
        /// -1 means no type is chosen, and GetSettings then passes a null FloorType.
        /// </summary>
        private int selectedFloorTypeIndex = -1;

        public FloorPlasterHandler Handler { get; set; }

        public ObservableCollection<string> FloorTypes { get; } = new ObservableCollection<string>();

        public int SelectedFloorTypeIndex
        {
            get => selectedFloorTypeIndex;
            // Notifies the view first, then asks for a new preview so that it follows the new
            // type.
            set { selectedFloorTypeIndex = value; OnPropertyChanged(); RequestPreview(); }
        }

        public string LegendKeptText => LanguageModel.Instance?.ToolForm?.FloorPlasterForm?.LegendKept;

        public string LegendLeftOutText => LanguageModel.Instance?.ToolForm?.FloorPlasterForm?.LegendLeftOut;

        public string LegendRoomWallsText => LanguageModel.Instance?.ToolForm?.FloorPlasterForm?.LegendRoomWalls;

        /// <summary>
        /// HandPreview and HandCreate use Handler without a null check, so they need this to be
        /// true.
        /// </summary>
        protected override bool HasHandler => Handler != null;

        protected override string PreviewEmptyText => LanguageModel.Instance?.ToolForm?.FloorPlasterForm?.PreviewEmpty;

        protected override string LevelName(RoomItemModel room) => room.LevelName;

        /// <summary>
        /// Number and name joined by one space; room 101 "Kitchen" gives "101 Kitchen".
        /// </summary>
        protected override string SearchedText(RoomItemModel room) => room.RoomNumber + " " + room.RoomName;

        protected override int RoomCount(FloorPlasterSettings settings) => settings.Rooms.Count;

        protected override void HandPreview(FloorPlasterSettings settings) => Handler.RequestPreview(settings);

        protected override void HandCreate(FloorPlasterSettings settings, List<string> leftOut) => Handler.RequestCreate(settings, leftOut);

        /// <summary>
        /// Builds a new settings object on each call. ToList takes a snapshot, so rooms ticked
        /// later do not change settings already handed out.
        /// </summary>
        public override FloorPlasterSettings GetSettings()
        {
            // The index is checked against FloorTypes, so a stale index, e.g. 5 with 3 types,
            // yields null instead of throwing.
            return new FloorPlasterSettings
            {
                Rooms = AllRooms.Where(r => r.IsSelected).ToList(),
                FloorType = selectedFloorTypeIndex >= 0 && selectedFloorTypeIndex < FloorTypes.Count ? FloorTypes[selectedFloorTypeIndex] : null,
                OffsetFromBase = OffsetFromBase
            };
        }
    }
}
