/*
 * Code-behind for the visibility settings panel. It binds the panel to the shared view model's
 * VisibilityViewSettingsModel, applies the theme styles, and fills in the two checkbox captions
 * from the active language.
 */
using System.Windows;
using System.Windows.Controls;
using TaldaTix.Controls;
using TaldaTix.Language;
using TaldaTix.Tools.FramingRebar.ViewModel;
using ComboBox = System.Windows.Controls.ComboBox;

namespace TaldaTix.Tools.FramingRebar.View;

public partial class frmVisibilitySettings
{
    private readonly FramingRebarViewModel _framingRebarViewModel;

    public frmVisibilitySettings(FramingRebarViewModel _viewModel)
    {
        _framingRebarViewModel = _viewModel;
        DataContext = _framingRebarViewModel.VisibilityViewSettingsModel;
        BsTheme.ApplyStyles(Resources);
        
        InitializeComponent();
        // Captions are set after InitializeComponent because that call is what assigns the named
        // checkbox fields.
        chkSolidInView.Content = LanguageModel.Instance.ToolForm.FramingRebarForm.SolidInView;
        chk3DunobscuredInView.Content = LanguageModel.Instance.ToolForm.FramingRebarForm.UnobscuredInView;
    }
}
