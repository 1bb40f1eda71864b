using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.Formwork.ViewModels;

/// <summary>
///     模板工具的窗口数据（与 FormworkSaveModel 对应）
/// </summary>
public class FormworkViewModel : BaseViewModel
{
    public FormworkCategoryViewModel CategoryChecked { get; set; } = new FormworkCategoryViewModel();

    /// <summary>
    ///     模型链接
    /// </summary>
    public bool LinkModelChecked { get; set; }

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
    public FormworkFaceViewModel FormworkFaceChecked { get; set; } = new FormworkFaceViewModel();

    /// <summary>
    ///     参数前缀与材质颜色
    /// </summary>
    public FormworkSettingsViewModel Settings { get; set; } = new FormworkSettingsViewModel();
}
