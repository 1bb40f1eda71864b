/*
 * Code-behind for the color-by-category window. It holds the Revit handler, its ExternalEvent and
 * the elements collected from the active view, and it creates its own view model. Button clicks
 * become handler requests: Apply stores the selected groups on the handler and raises the event,
 * and Cancel queues a full color clear and closes the window. Clicking a color swatch opens a
 * WinForms color dialog and writes the chosen color back to the group model.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Language;
using TaldaTix.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace TaldaTix.Tools.ColorByCategory
{
    /// <summary>
    /// 按分类着色的 View - 负责用户交互和对话框展示
    /// </summary>
    public partial class frmColorByCategory : BsWindow
    {
        private UIDocument _uidoc;
        /// <summary>
        /// The handler and the event must be the pair created together, so that Raise reaches this
        /// handler.
        /// </summary>
        private ColorByCategoryHandler _handler;
        private ExternalEvent _externalEvent;
        /// <summary>
        /// Passed to the handler so it can map a group's element ids back to a category.
        /// </summary>
        private ICollection<Element> _collector;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="uidoc">Revit 的 UIDocument 对象</param>
        /// <param name="handler">处理器对象</param>
        /// <param name="externalEvent">外部事件对象</param>
        /// <param name="collector">元素集合</param>
        public frmColorByCategory(UIDocument uidoc, ColorByCategoryHandler handler, ExternalEvent externalEvent, ICollection<Element> collector)
        {
            this.InitializeComponent();
            this.Title = LanguageModel.Instance.ToolForm.ColorByCategoryForm.Name;
            // A new view model is created here. The command reads it back from DataContext to fill
            // the groups, so it must be set before Show.
            DataContext = new ColorByCategoryViewModel();
            this._uidoc = uidoc;
            this._handler = handler;
            this._externalEvent = externalEvent;
            this._collector = collector;
        }

        /// <summary>
        /// 取消按钮点击事件 - 清除颜色后关闭窗口
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Raise only queues the request. Revit runs ClearColors later, after this window has
            // closed, and it clears overrides in the whole document.
            this._handler?.SetAction(app => { this._handler.ClearColors(app); });
            _externalEvent?.Raise();
            this.Close();
        }

        /// <summary>
        /// 色块点击事件 - 打开颜色选择器
        /// </summary>
        private void ColorSwatch_Click(object sender, RoutedEventArgs e)
        {
            // The swatch's Tag must hold its ColorGroupModel; any other sender or tag is ignored.
            var button = sender as System.Windows.Controls.Button;
            var model = button?.Tag as ColorGroupModel;
            if (model != null)
            {
                // WPF and WinForms use different color types, so the ARGB channels are copied
                // across in both directions.
                var colorDialog = new System.Windows.Forms.ColorDialog
                {
                    Color = System.Drawing.Color.FromArgb(
                        model.SelectedColor.A,
                        model.SelectedColor.R,
                        model.SelectedColor.G,
                        model.SelectedColor.B),
                    FullOpen = true
                };

                // Cancelling the dialog leaves the group's color unchanged.
                if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    model.SelectedColor = System.Windows.Media.Color.FromArgb(
                        colorDialog.Color.A,
                        colorDialog.Color.R,
                        colorDialog.Color.G,
                        colorDialog.Color.B);
                }
            }
        }

        /// <summary>
        /// 应用颜色到所有选中的分类
        /// </summary>
        public void ApplyColors()
        {
            var viewModel = DataContext as ColorByCategoryViewModel;
            if (viewModel != null)
            {
                // Only the groups checked at click time are passed, and the handler filters on
                // IsSelected again when it runs.
                var selectedGroups = viewModel.ColorGroups.Where(g => g.IsSelected).ToList();
                _handler.SetColorData(selectedGroups, _collector, viewModel);
                // The colors are applied later, when Revit processes the event.
                _externalEvent.Raise();
            }
        }

        /// <summary>
        /// 颜色模式选择改变事件
        /// </summary>
        private void ColorModeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as System.Windows.Controls.ComboBox;
            if (comboBox != null)
            {
                var selectedItem = comboBox.SelectedItem as ComboBoxItem;
                if (selectedItem != null)
                {
                    var viewModel = DataContext as ColorByCategoryViewModel;
                    if (viewModel != null)
                    {
                        // The item's Tag must be a ColorMode name such as Random. Enum.TryParse is
                        // case-sensitive here, and an unknown tag leaves the mode unchanged.
                        string tag = selectedItem.Tag as string;
                        if (tag != null && Enum.TryParse<ColorMode>(tag, out var mode))
                        {
                            // This only records the mode; colors are regenerated when
                            // ApplyColorMode is invoked.
                            viewModel.SelectedColorMode = mode;
                        }
                    }
                }
            }
        }
    }
}
