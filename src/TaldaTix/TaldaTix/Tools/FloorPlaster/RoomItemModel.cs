using Autodesk.Revit.DB;

namespace TaldaTix.Tools.FloorPlaster
{
    /// <summary>
    /// Model for a room item in the room selection list.
    /// </summary>
    public class RoomItemModel
    {
        /// <summary>
        /// The element id of the room.
        /// </summary>
        public ElementId RoomId { get; set; }

        /// <summary>
        /// The room number (e.g. "301").
        /// </summary>
        public string RoomNumber { get; set; }

        /// <summary>
        /// The room name.
        /// </summary>
        public string RoomName { get; set; }

        /// <summary>
        /// The level name of the room.
        /// </summary>
        public string LevelName { get; set; }

        /// <summary>
        /// The department of the room.
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// The area of the room in Revit internal units.
        /// </summary>
        public double Area { get; set; }

        /// <summary>
        /// The area as displayed text.
        /// </summary>
        public string AreaText { get; set; }

        /// <summary>
        /// Whether the room is selected for plastering.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Display text for the room item.
        /// </summary>
        public string DisplayText => $"{RoomNumber} {RoomName} {AreaText}";
    }
}
