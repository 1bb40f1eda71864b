/*
 * Definition names under which formwork shapes are registered in the DirectShapeLibrary, one per
 * element category plus a city generator entry. All share the TaldaTix_ start, and each must stay
 * unique, since it is the key of its library entry.
 */
namespace TaldaTix.Tools.Formwork.Models;

/// <summary>
///     模板 DirectShape 在 DirectShapeLibrary 中的定义名（按图元类别）
/// </summary>
public static class DirectShapeDefinitionId
{
    public const string COLUMN = "TaldaTix_Formwork_Column";
    public const string FRAMING = "TaldaTix_Formwork_Framing";
    public const string FLOOR = "TaldaTix_Formwork_Floor";
    public const string FOUNDATION = "TaldaTix_Formwork_Foundation";
    public const string WALL = "TaldaTix_Formwork_Wall";
    public const string GENERIC_MODEL = "TaldaTix_Formwork_GenericModel";
    public const string STAIR = "TaldaTix_Formwork_Stair";
    public const string SPECIALITY_EQUIPMENT = "TaldaTix_Formwork_SpecialityEquipment";
    /// <summary>
    /// Unlike the other names, this one uses the General_ part instead of Formwork_.
    /// </summary>
    public const string GENERAL_CITY_GENERATOR = "TaldaTix_General_CityGenerator";
}
