/*
 * Holds the binding state for the color-by-category window: an observable list of category color
 * groups, the chosen color mode, progress values that the handler writes during a run, localized
 * captions and four commands. Select all, deselect all and color-mode generation edit the group
 * models in place. Applying is delegated to the window passed as the command parameter, which
 * forwards the groups to the handler. The progress properties are set from the handler's Execute
 * and raise change notifications so bound progress controls update.
 */
using TaldaTix.Language;
using TaldaTix.Models;
using TaldaTix.Models.MVVM;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace TaldaTix.Tools.ColorByCategory
{
    /// <summary>
    /// 按分类着色的 ViewModel - 负责管理颜色配置和着色逻辑
    /// </summary>
    public class ColorByCategoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields. Each public setter below assigns its value and then raises
        /// PropertyChanged, even when the value has not changed.
        /// </summary>
        private ObservableCollection<ColorGroupModel> _colorGroups;
        /// <summary>
        /// Only chooses which palette ApplyColorMode generates; setting it does not recolor any
        /// group by itself.
        /// </summary>
        private ColorMode _selectedColorMode;
        private bool _isProcessing;
        private int _currentProgress;
        /// <summary>
        /// Upper bound for CurrentProgress; the handler sets it to the number of selected groups
        /// before a run.
        /// </summary>
        private int _maxProgress;
        private string _progressText;

        /// <summary>
        /// 获取或设置颜色组列表
        /// </summary>
        public ObservableCollection<ColorGroupModel> ColorGroups
        {
            get => _colorGroups;
            set
            {
                // Replacing the whole collection notifies bindings through PropertyChanged; adding
                // or removing items notifies through the ObservableCollection itself.
                _colorGroups = value;
                OnPropertyChanged(nameof(ColorGroups));
            }
        }

        /// <summary>
        /// 获取或设置选中的颜色模式
        /// </summary>
        public ColorMode SelectedColorMode
        {
            get => _selectedColorMode;
            set
            {
                _selectedColorMode = value;
                OnPropertyChanged(nameof(SelectedColorMode));
            }
        }

        /// <summary>
        /// 获取或设置是否正在处理中
        /// </summary>
        public bool IsProcessing
        {
            get => _isProcessing;
            set
            {
                _isProcessing = value;
                OnPropertyChanged(nameof(IsProcessing));
            }
        }

        /// <summary>
        /// 获取或设置当前进度
        /// </summary>
        public int CurrentProgress
        {
            get => _currentProgress;
            set
            {
                _currentProgress = value;
                OnPropertyChanged(nameof(CurrentProgress));
            }
        }

        /// <summary>
        /// 获取或设置最大进度
        /// </summary>
        public int MaxProgress
        {
            get => _maxProgress;
            set
            {
                _maxProgress = value;
                OnPropertyChanged(nameof(MaxProgress));
            }
        }

        /// <summary>
        /// 获取或设置进度文本
        /// </summary>
        public string ProgressText
        {
            get => _progressText;
            set
            {
                _progressText = value;
                OnPropertyChanged(nameof(ProgressText));
            }
        }

        /// <summary>
        /// 获取颜色模式标签文本
        /// </summary>
        public string ColorModeLabel => LanguageModel.Instance.ToolForm.ColorByCategoryForm.ColorMode;

        /// <summary>
        /// 获取随机颜色模式文本
        /// </summary>
        public string RandomText => LanguageModel.Instance.ToolForm.ColorByCategoryForm.Random;

        /// <summary>
        /// 获取渐变颜色模式文本
        /// </summary>
        public string GradientText => LanguageModel.Instance.ToolForm.ColorByCategoryForm.Gradient;

        /// <summary>
        /// 获取热力图颜色模式文本
        /// </summary>
        public string HeatMapText => LanguageModel.Instance.ToolForm.ColorByCategoryForm.HeatMap;

        /// <summary>
        /// 获取粉彩颜色模式文本
        /// </summary>
        public string PastelText => LanguageModel.Instance.ToolForm.ColorByCategoryForm.Pastel;

        /// <summary>
        /// 获取鲜艳颜色模式文本
        /// </summary>
        public string VibrantText => LanguageModel.Instance.ToolForm.ColorByCategoryForm.Vibrant;

        /// <summary>
        /// 获取单色系颜色模式文本
        /// </summary>
        public string MonochromeText => LanguageModel.Instance.ToolForm.ColorByCategoryForm.Monochrome;

        /// <summary>
        /// 获取全选按钮文本
        /// </summary>
        public string SelectAllText => LanguageModel.Instance.ToolForm.ColorByCategoryForm.SelectAll;

        /// <summary>
        /// 获取取消全选按钮文本
        /// </summary>
        public string DeselectAllText => LanguageModel.Instance.ToolForm.ColorByCategoryForm.DeselectAll;

        /// <summary>
        /// 获取应用颜色按钮文本
        /// </summary>
        public string ApplyColorsText => LanguageModel.Instance.ToolForm.ColorByCategoryForm.ApplyColors;

        /// <summary>
        /// 获取取消按钮文本
        /// </summary>
        public string CancelText => LanguageModel.Instance.ToolForm.ColorByCategoryForm.Cancel;

        /// <summary>
        /// 获取或设置应用颜色命令
        /// </summary>
        public ICommand ApplyCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置全选命令
        /// </summary>
        public ICommand SelectAllCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置取消全选命令
        /// </summary>
        public ICommand DeselectAllCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置应用颜色模式命令
        /// </summary>
        public ICommand ApplyColorModeCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ColorByCategoryViewModel()
        {
            // The collection starts empty; the command adds one group per category after
            // construction.
            ColorGroups = new ObservableCollection<ColorGroupModel>();
            // Random is the palette until the combo box changes it.
            SelectedColorMode = ColorMode.Random;

            // The bound command parameter must be the window itself, so that ApplyColors runs with
            // the window's handler and ExternalEvent.
            ApplyCommand = new RelayCommand<frmColorByCategory>(frmColorByCategory => { frmColorByCategory.ApplyColors(); });
            // Select all and deselect all only flip IsSelected on the models; the handler reads
            // these flags when it runs.
            SelectAllCommand = new RelayCommand<object>(_ =>
            {
                SelectAll();
            });
            DeselectAllCommand = new RelayCommand<object>(_ =>
            {
                DeselectAll();
            });
            // Regenerates colors for every group, selected or not, using SelectedColorMode.
            ApplyColorModeCommand = new RelayCommand<object>(_ =>
            {
                ApplyColorMode();
            });
        }

        /// <summary>
        /// 全选所有颜色组
        /// </summary>
        private void SelectAll()
        {
            foreach (var colorGroup in ColorGroups)
            {
                colorGroup.IsSelected = true;
            }
        }

        /// <summary>
        /// 取消全选所有颜色组
        /// </summary>
        private void DeselectAll()
        {
            foreach (var colorGroup in ColorGroups)
            {
                colorGroup.IsSelected = false;
            }
        }

        /// <summary>
        /// 应用颜色模式到所有颜色组
        /// </summary>
        public void ApplyColorMode()
        {
            // With an empty list there is nothing to color, so no palette is requested.
            if (ColorGroups.Count == 0)
                return;

            // One color is requested per group, in list order.
            var colors = ColorModeGenerator.GenerateColors(SelectedColorMode, ColorGroups.Count);
            
            for (int i = 0; i < ColorGroups.Count; i++)
            {
                // Colors are paired by index, so the generator must return at least
                // ColorGroups.Count entries. For example, with 4 groups, group 0 gets colors[0]
                // and group 3 gets colors[3]. Only the models change; Revit is untouched until
                // Apply raises the event.
                ColorGroups[i].SelectedColor = colors[i];
            }
        }
    }
}
