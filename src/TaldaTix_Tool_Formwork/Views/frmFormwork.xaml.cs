/*
 * Code behind of the formwork window. It creates a fresh FormworkViewModel as the binding source,
 * and the OK button ends the dialog with true, so the caller reads the choices from viewModel.
 */
using System.Windows;
using TaldaTix.Controls;
using TaldaTix.Tools.Formwork.ViewModels;

namespace TaldaTix.Tools.Formwork.Views
{
    /// <summary>
    /// 模板面积窗口：选择类别、生成模板的面和参数前缀，确定后返回 DialogResult = true
    /// </summary>
    public partial class frmFormwork : BsWindow
    {
        public FormworkViewModel viewModel;

        public frmFormwork()
        {
            viewModel = new FormworkViewModel();
            // Set before InitializeComponent, so the bindings declared in XAML resolve against
            // this model when it loads.
            this.DataContext = viewModel;

            InitializeComponent();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // In WPF, setting DialogResult on a window opened with ShowDialog closes it and
            // returns true.
            this.DialogResult = true;
        }
    }
}
