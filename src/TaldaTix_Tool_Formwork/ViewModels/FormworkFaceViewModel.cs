/*
 * Per category, which faces (top, bottom, sides) get formwork. Tops start off everywhere. Sides
 * start on except for generic models, and bottoms start on for foundations, floors, walls and
 * generic models. These defaults apply only until the window changes them.
 */
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.Formwork.ViewModels;

/// <summary>
///     每个类别生成模板的面：顶面、底面、侧面
/// </summary>
public class FormworkFaceViewModel : BaseViewModel
{
    public bool FramingTopFaceChecked { get; set; }
    public bool FramingBottomFaceChecked { get; set; }
    public bool FramingSideFaceChecked { get; set; } = true;

    public bool FoundationTopFaceChecked { get; set; }
    public bool FoundationBottomFaceChecked { get; set; } = true;
    public bool FoundationSideFaceChecked { get; set; } = true;

    public bool ColumnTopFaceChecked { get; set; }
    public bool ColumnBottomFaceChecked { get; set; }
    public bool ColumnSideFaceChecked { get; set; } = true;

    public bool FloorTopFaceChecked { get; set; }
    public bool FloorBottomFaceChecked { get; set; } = true;
    public bool FloorSideFaceChecked { get; set; } = true;

    public bool StairTopFaceChecked { get; set; }
    public bool StairBottomFaceChecked { get; set; }
    public bool StairSideFaceChecked { get; set; } = true;

    public bool WallTopFaceChecked { get; set; }
    public bool WallBottomFaceChecked { get; set; } = true;
    public bool WallSideFaceChecked { get; set; } = true;

    public bool GenericModelTopFaceChecked { get; set; }
    public bool GenericModelBottomFaceChecked { get; set; } = true;
    public bool GenericModelSideFaceChecked { get; set; }
}
