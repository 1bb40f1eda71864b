/*
 * Check boxes for which element categories the formwork tool includes, one flag per category, all
 * off until the user ticks them.
 */
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.Formwork.ViewModels;

/// <summary>
///     可选择的图元类别
/// </summary>
public class FormworkCategoryViewModel : BaseViewModel
{
    public bool StructuralFramingChecked { get; set; }
    public bool StructuralFoundationChecked { get; set; }
    public bool FloorChecked { get; set; }
    public bool StructuralColumnChecked { get; set; }
    public bool StairChecked { get; set; }
    public bool WallChecked { get; set; }
    public bool GenericModelChecked { get; set; }
}
