/*
 * Code-behind for the stirrup rebar panel, bound to the shared view model's StirrupRebarViewModel.
 * Once the XAML has loaded, it localizes the group headers. It then draws a stirrup preview on
 * StirrupRebarCanvas through the shared DrawCanvasGenerator, choosing the drawing from the stirrup
 * type index. The selection handler makes the same choice whenever the stirrup type combo box
 * changes, so the preview follows the user's pick.
 */
using System.Windows;
using System.Windows.Controls;
using TaldaTix.Extensions;
using TaldaTix.Language;
using TaldaTix.Tools.FramingRebar.ViewModel;
using Autodesk.Revit.DB;
using TaldaTix.Controls;
using Binding = System.Windows.Data.Binding;

namespace TaldaTix.Tools.FramingRebar.View;

/// <summary>
/// Interaction logic for frmStirrupRebar.xaml
/// </summary>
public partial class frmStirrupRebar
{
    private readonly FramingRebarViewModel _framingRebarViewModel;
    
    public frmStirrupRebar(FramingRebarViewModel _viewModel)
    {
        _framingRebarViewModel = _viewModel;
        DataContext = _framingRebarViewModel.StirrupRebarViewModel;
        BsTheme.ApplyStyles(Resources);
        
        InitializeComponent();
        
        StirrupType.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.StirrupType;
        SpacingType1.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.SpacingType1;
        SpacingType2.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.SpacingType2;
        Diameter1.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.Diameter;
        Diameter2.Header = LanguageModel.Instance.ToolForm.FramingRebarForm.Diameter;
        // Index 0 draws the L-type preview and any other index draws the L4 type, the same rule
        // the selection handler applies.
        if (_framingRebarViewModel.StirrupRebarViewModel.StirrupTypeSelectedIndex == 0)
        {
            _framingRebarViewModel.DrawCanvasGenerator.DrawStirrupTypeL(StirrupRebarCanvas);
        }
        else
        {
            _framingRebarViewModel.DrawCanvasGenerator.DrawStirrupTypeL4(StirrupRebarCanvas);
        }
    }
    
    # region EventHandler

    private void cboStirrupType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Each reference is checked because the handler can run while the XAML is still loading,
        // before a named element is assigned. In that case nothing is drawn here, and the
        // constructor draws the first preview.
        if (StirrupRebarCanvas.IsNotNull() 
            && cboStirrupType.IsNotNull()
            && _framingRebarViewModel.DrawCanvasGenerator.IsNotNull())
        {
            if (cboStirrupType.SelectedIndex == 0)
            {
                _framingRebarViewModel.DrawCanvasGenerator.DrawStirrupTypeL(StirrupRebarCanvas);
            }
            else
            {
                _framingRebarViewModel.DrawCanvasGenerator.DrawStirrupTypeL4(StirrupRebarCanvas);
            }
        }
    }
    # endregion
}
