/*
 * Code-behind for the auto-join dialog: it sets the localized title and binds the supplied view
 * model as DataContext, also exposing it through the public viewModel field.
 */
using TaldaTix.Language;
using TaldaTix.Controls;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.AutoJoin
{
    /// <summary>
    /// 弹窗连接界面
    /// </summary>
    public partial class frmAutoJoin : BsWindow
    {
        public frmAutoJoin(AutoJoinViewModel _viewModel)
        {
            InitializeComponent();
            this.Title= LanguageModel.Instance.ToolForm.AutoJoinForm.Name;
            this.viewModel = _viewModel;
            DataContext = this.viewModel;
        }

        #region 字段与属性
        public AutoJoinViewModel viewModel;
        #endregion
    }
}
