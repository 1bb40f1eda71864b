/*
 * Holds one DirectShapeType per element category for the formwork shapes. The properties match the
 * definition names in DirectShapeDefinitionId, and the stair and speciality equipment entries each
 * have their own.
 */
using Autodesk.Revit.DB;

namespace TaldaTix.Tools.Formwork.Models;

/// <summary>
///     每个类别的模板 DirectShape 类型
/// </summary>
public class DirectShapeTypesModel
{
    public DirectShapeType DirectShapeTypeColumn { get; set; }
    public DirectShapeType DirectShapeTypeFraming { get; set; }
    public DirectShapeType DirectShapeTypeFloor { get; set; }
    public DirectShapeType DirectShapeTypeFoundation { get; set; }
    public DirectShapeType DirectShapeTypeWall { get; set; }
    public DirectShapeType DirectShapeTypeGenericModel { get; set; }
    public DirectShapeType DirectShapeTypeStair { get; set; }
    public DirectShapeType DirectShapeTypeSpecialityEquipment { get; set; }
}
