/*
 * Keeps the formwork area of one element. The original face area is set first, then each overlap
 * with another element is added to the total of that element's category, and the formwork area is
 * the original area minus all the totals. Overlaps are in the same area unit as OriginalArea.
 */
using Autodesk.Revit.DB;

namespace TaldaTix.Tools.Formwork.Models;

/// <summary>
///     一个图元的模板面积：原始面积、与各类别相交扣除的面积，以及二者之差
/// </summary>
public class FormworkIntersectResultModel
{
    /// <summary>
    ///     选中面的原始面积
    /// </summary>
    public double OriginalArea { get; set; }

    /// <summary>
    ///     扣除相交后的模板面积
    /// </summary>
    public double FormworkArea { get; set; }

    public double IntersectWithFraming { get; set; }
    public double IntersectWithFoundation { get; set; }
    public double IntersectWithFloor { get; set; }
    public double IntersectWithColumn { get; set; }
    public double IntersectWithStair { get; set; }
    public double IntersectWithWall { get; set; }
    public double IntersectWithGenericModel { get; set; }

    /// <summary>
    ///     按相交图元的类别累计扣除面积
    /// </summary>
    public void UpdateIntersectWith(double area, Category category)
    {
        // The category id is read as a BuiltInCategory. Categories outside the seven listed, such
        // as speciality equipment, add nothing. Repeated calls for one category add up.
        switch ((BuiltInCategory)category.Id.Value)
        {
            case BuiltInCategory.OST_StructuralFraming: IntersectWithFraming += area; break;
            case BuiltInCategory.OST_StructuralFoundation: IntersectWithFoundation += area; break;
            case BuiltInCategory.OST_Floors: IntersectWithFloor += area; break;
            case BuiltInCategory.OST_StructuralColumns: IntersectWithColumn += area; break;
            case BuiltInCategory.OST_Stairs: IntersectWithStair += area; break;
            case BuiltInCategory.OST_Walls: IntersectWithWall += area; break;
            case BuiltInCategory.OST_GenericModel: IntersectWithGenericModel += area; break;
        }
    }

    /// <summary>
    ///     模板面积 = 原始面积 - 各类别相交面积
    /// </summary>
    public void CalculateFormworkArea()
    {
        // Not recalculated by UpdateIntersectWith, so call this after the last overlap is added.
        // For example, 10 minus framing 2 and floor 1.5 gives 6.5. No floor is applied, so
        // overlaps larger than the original give a negative result.
        FormworkArea = OriginalArea - IntersectWithFraming - IntersectWithFoundation - IntersectWithFloor
                       - IntersectWithColumn - IntersectWithStair - IntersectWithWall - IntersectWithGenericModel;
    }
}
