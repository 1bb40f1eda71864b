/*
 * Holds the sheet list and commands behind the duplication window. The select and deselect
 * commands flip IsSelected on every row. The duplicate command hands the checked rows, the
 * document and this view model to the shared handler, then raises the external event so the copy
 * runs on Revit's API thread. The window assigns Handler, ExternalEvent and Document after
 * construction and then fills Sheets, so the duplicate command relies on that set-up having been
 * done. Progress values and localized labels are exposed as bindable properties.
 */
#nullable enable
using TaldaTix.Controls;
using TaldaTix.Models.MVVM;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using TaldaTix.Language;

namespace TaldaTix.Tools.DuplicateSheet
{
    /// <summary>
    /// 图纸批量复制ViewModel：处理图纸选中、复制流程与进度更新
    /// </summary>
    public class DuplicateSheetViewModel : BaseViewModel
    {
        // ================= 数据成员 =================
        private ObservableCollection<SheetModel> _sheets;
        private bool _isProcessing = false;      // 正在处理图纸
        private int _currentProgress = 0;        // 当前进度
        private int _maxProgress = 0;            // 总数量
        private string _progressText;            // 进度文字

        // ================= 业务对象 =================
        private DuplicateSheetHandler _handler;                // Revit线程处理器
        private ExternalEvent _externalEvent;                  // 外部事件
        private Document _doc;                                 // Revit文档
        private BsToastQueue _messageQueue;                    // 消息队列

        // ================= 公共属性 =================
        public DuplicateSheetHandler Handler { get => _handler; set => _handler = value; }
        public ExternalEvent ExternalEvent { get => _externalEvent; set => _externalEvent = value; }
        public Document Document { get => _doc; set => _doc = value; }
        public BsToastQueue MessageQueue { get => _messageQueue; set => _messageQueue = value; }

        /// <summary>
        /// Replacing the collection notifies bindings. Rows added to or removed from it are
        /// reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<SheetModel> Sheets
        {
            get => _sheets;
            set
            {
                _sheets = value;
                OnPropertyChanged(nameof(Sheets));
            }
        }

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
        /// Each progress setter raises a notification even when the value is unchanged, so bindings
        /// refresh on every assignment.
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

        public int MaxProgress
        {
            get => _maxProgress;
            set
            {
                _maxProgress = value;
                OnPropertyChanged(nameof(MaxProgress));
            }
        }

        public string ProgressText
        {
            get => _progressText;
            set
            {
                _progressText = value;
                OnPropertyChanged(nameof(ProgressText));
            }
        }

        // ================= 多语言文本 =================
        public string TitleText => LanguageModel.Instance.ToolForm.DuplicateSheetForm?.Name ?? "批量复制图纸";
        /// <summary>
        /// Each label reads the current language pack. It falls back to the built-in Chinese text
        /// when the sheet-duplication form section is missing or its entry is null.
        /// </summary>
        public string SelectAllText => LanguageModel.Instance.ToolForm.DuplicateSheetForm?.SelectAll ?? "全选";
        public string DeselectAllText => LanguageModel.Instance.ToolForm.DuplicateSheetForm?.DeselectAll ?? "取消全选";
        public string DuplicateText => LanguageModel.Instance.ToolForm.DuplicateSheetForm?.Duplicate ?? "立即复制";
        public string CancelText => LanguageModel.Instance.ToolForm.DuplicateSheetForm?.Cancel ?? "取消";

        public string SheetNumberText => LanguageModel.Instance.ToolForm.DuplicateSheetForm?.SheetNumber ?? "图纸编号";
        public string SheetNameText => LanguageModel.Instance.ToolForm.DuplicateSheetForm?.SheetName ?? "图纸名称";
        public string ViewsText => LanguageModel.Instance.ToolForm.DuplicateSheetForm?.Views ?? "视图数量";
        public string TitleBlockText => LanguageModel.Instance.ToolForm.DuplicateSheetForm?.TitleBlock ?? "标题栏";
        public string NoTitleBlockText => LanguageModel.Instance.ToolForm.DuplicateSheetForm?.NoTitleBlock ?? "无";
        public string SchedulesText => LanguageModel.Instance.ToolForm.DuplicateSheetForm?.Schedules ?? "明细表";

        // ================= 命令绑定 =================
        private readonly ICommand _selectAllCmd;
        private readonly ICommand _deselectAllCmd;
        private readonly ICommand _duplicateCmd;

        public ICommand SelectAllCommand => _selectAllCmd;
        public ICommand DeselectAllCommand => _deselectAllCmd;
        public ICommand DuplicateCommand => _duplicateCmd;

        /// <summary>
        /// Sheets starts empty rather than null, so all three commands can enumerate it before the
        /// window adds any rows.
        /// </summary>
        public DuplicateSheetViewModel()
        {
            Sheets = [];
            MessageQueue = new BsToastQueue();
            _selectAllCmd = new RelayCommand(SelectAll);
            _deselectAllCmd = new RelayCommand(DeselectAll);
            _duplicateCmd = new RelayCommand<object>(DuplicateSelected);
        }

        // ================= 方法成员 =================
        #region 基础操作
        private void SelectAll(object? param)
        {
            // Setting IsSelected lets each row's own change notification update its check box.
            // Rows already in the target state raise nothing.
            foreach (var sheet in Sheets)
                sheet.IsSelected = true;
        }

        private void DeselectAll(object? param)
        {
            foreach (var sheet in Sheets)
                sheet.IsSelected = false;
        }
        #endregion

        #region 核心复制
        /// <summary>
        /// 用户点击「立即复制」→ 设置参数 → 触发ExternalEvent
        /// </summary>
        private void DuplicateSelected(object? param)
        {
            // 收集所有被勾选的图纸
            List<SheetModel> selectedSheets = Sheets.Where(s => s.IsSelected).ToList();
            // Returns before the handler is touched, so an empty batch is never queued.
            if (selectedSheets.Count == 0)
            {
                BsDialog.Warn("请至少选择一张图纸进行复制");
                return;
            }

            // 设置数据传递给Handler（线程安全）
            if (Handler != null && ExternalEvent != null && Document != null)
            {
                // When Handler, ExternalEvent or Document is null, nothing is queued. Otherwise
                // the checked rows, in list order (sheet-number order as loaded), are stored
                // together with the document and this view model. Storing must come before Raise,
                // because Raise only queues the request and Revit invokes the handler later, when
                // it is idle.
                Handler.SetDuplicateData(selectedSheets, Document, this);
                ExternalEvent.Raise(); // 发送到Revit主线程执行
            }
        }
        #endregion
    }
}
