/*
 * Holds the chosen rooms, the floor type name and the base offset in millimetres.
 */
namespace TaldaTix.Tools.FloorPlaster;

public class FloorPlasterSettings
{
    public List<RoomItemModel> Rooms { get; set; }
    public string FloorType { get; set; }
    public double OffsetFromBase { get; set; }
}
