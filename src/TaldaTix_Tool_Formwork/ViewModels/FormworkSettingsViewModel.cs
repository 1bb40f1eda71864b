/*
 * Gives the shared parameter prefix, which defaults to the localized formwork text, and the RGB
 * color of the formwork material. The group and material names are derived from the prefix, so
 * changing it renames both.
 */
using TaldaTix.Localization;
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.Formwork.ViewModels;

/// <summary>
///     共享参数前缀与模板材质颜色
/// </summary>
public class FormworkSettingsViewModel : BaseViewModel
{
    /// <summary>
    ///     参数前缀
    /// </summary>
    public string ParameterPrefix { get; set; } = Langs.s_formwork;

    /// <summary>
    ///     模板颜色
    /// </summary>
    public byte MaterialColorR { get; set; } = 132;

    /// <summary>
    /// Together with MaterialColorR this gives a default color of (132, 203, 255).
    /// </summary>
    public byte MaterialColorG { get; set; } = 203;
    public byte MaterialColorB { get; set; } = 255;

    /// <summary>
    ///     共享参数组名
    /// </summary>
    public string GetGroupName()
    {
        // For a prefix "X" this gives "X_Group".
        return ParameterPrefix + "_Group";
    }

    /// <summary>
    ///     模板材质名
    /// </summary>
    public string GetMaterialName()
    {
        // For a prefix "X" this gives "X_Formwork".
        return ParameterPrefix + "_Formwork";
    }
}
