/*
 * Holds the formwork tool's options as settable properties: chosen category and face, flags for
 * linking, rendering, subdivision and writing values, a parameter-name prefix and a material
 * color.
 */
using TaldaTix.Localization;
using TaldaTix.Tools.Formwork.ViewModels;

namespace TaldaTix.Tools.Formwork.Models;

public class FormworkSaveModel
{
    public FormworkCategoryViewModel CategoryChecked { get; set; }


    /// <summary>
    ///     模型链接
    /// </summary>
    public bool LinkModelChecked { get; set; }

    /// <summary>
    /// Defaults to the localized Langs.s_formwork string, so the prefix follows the UI language.
    /// </summary>
    public string ParameterPrefix { get; set; } = Langs.s_formwork;

    /// <summary>
    ///     生成模板
    /// </summary>
    public bool RenderFormworkChecked { get; set; }

    /// <summary>
    ///     按图元类别细分
    /// </summary>
    public bool RenderByCategoryChecked { get; set; }

    /// <summary>
    ///     按特殊设备类别细分
    /// </summary>
    public bool RenderBySpecialEquipmentChecked { get; set; }

    /// <summary>
    ///     设为参数值
    /// </summary>
    public bool SetValueForFormwork { get; set; }

    /// <summary>
    ///     仅生成模板的面
    /// </summary>
    public FormworkFaceViewModel FormworkFaceChecked { get; set; }


    /// <summary>
    ///     模板颜色
    /// </summary>
    public byte MaterialColorR { get; set; } = 132;

    /// <summary>
    /// With MaterialColorR, these are the red, green and blue components of the default color, each
    /// 0–255.
    /// </summary>
    public byte MaterialColorG { get; set; } = 203;
    public byte MaterialColorB { get; set; } = 255;
}
