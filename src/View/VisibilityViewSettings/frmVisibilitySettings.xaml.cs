/*
 * Shows the column-rebar visibility options, bound to the view model's visibility settings, with
 * ShowSolid and ShowImpojite labelled from the current language strings.
 */
using TaldaTix.Controls;
using TaldaTix.Language;
using TaldaTix.Tools.ColumnRebar.Model;
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.ColumnRebar.View;

public partial class frmVisibilitySettings : UserControl
{
    private ColumnRebarViewModel viewModel;
    public frmVisibilitySettings(ColumnRebarViewModel _viewModel)
    {
        viewModel = _viewModel;
        // DataContext is set before InitializeComponent, so the XAML bindings resolve against the
        // settings object as the control is built.
        DataContext = viewModel.VisibilityViewSettingsModel;
        Resources.ApplyStyles();
        InitializeComponent();
        ShowSolid.Content = LanguageModel.Instance.ToolForm.ColumnRebarForm.SolidInView;
        ShowImpojite.Content = LanguageModel.Instance.ToolForm.ColumnRebarForm.UnobscuredInView;
    }
}
