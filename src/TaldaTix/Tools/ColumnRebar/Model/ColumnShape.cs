/*
 * Names the column cross-section shapes: rectangle, circle, polygon and W.
 */
namespace TaldaTix.Tools.ColumnRebar;
public enum ColumnShape
{
    Rectangle,
    Circle,
    Polygon,
    W
}
