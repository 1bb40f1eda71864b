/*
 * Window showing auto-join rule statistics. The constructor sets the localized title and wraps the
 * given AutoJoinStatistics in a new AutoJoinStatisticsViewModel used as DataContext, and
 * btnClose_Click just closes the window.
 */
using TaldaTix.Controls;
using TaldaTix.Language;
using System.Windows;
using TaldaTix.Tools.AutoJoin.Models;
using TaldaTix.Tools.AutoJoin.ViewModels;

namespace TaldaTix.Tools.AutoJoin.Views
{
    /// <summary>
    /// 联动规则统计窗口
    /// </summary>
    public partial class frmAutoJoinStatistics : BsWindow
    {
        #region 方法
        public frmAutoJoinStatistics(AutoJoinStatistics statistics)
        {
            InitializeComponent();
            Title = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.Title;
            DataContext = new AutoJoinStatisticsViewModel(statistics);
        }
        #endregion

        #region 事件处理
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
    }
}
