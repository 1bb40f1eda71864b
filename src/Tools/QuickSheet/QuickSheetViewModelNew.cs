/*
 * Backs a two-list picker in which views move between an available list and a selected list. The
 * chosen views, a title block, a viewport type and the duplicate flag then go to a
 * QuickSheetHandler, which runs through a Revit ExternalEvent. Each added view sits in one of two
 * places: the unselected master list _allViews, or SelectedViews. AvailableViews is a filtered,
 * sorted copy of _allViews that FilterAvailableViews rebuilds from SearchText. Callers fill the
 * lists through AddAvailableView, TitleBlocks and ViewportTypes, and must set Handler,
 * ExternalEvent and Document before CreateSheet does more than enqueue a message.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Models.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace TaldaTix.Tools.QuickSheet
{
    /// <summary>
    /// QuickSheet的ViewModel
    /// </summary>
    public class QuickSheetViewModelNew : Models.MVVM.BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Rebuilt wholesale by FilterAvailableViews, but AddSelected and AddAll also edit it in
        /// place without refiltering.
        /// </summary>
        private ObservableCollection<ViewItemModel> _availableViews;
        private ObservableCollection<ViewItemModel> _selectedViews;
        private ObservableCollection<string> _titleBlocks;
        private ObservableCollection<string> _viewportTypes;
        /// <summary>
        /// Index into TitleBlocks; CreateSheet treats a negative value as no title block chosen.
        /// </summary>
        private int _selectedTitleBlockIndex;
        /// <summary>
        /// Index into ViewportTypes; CreateSheet falls back to llx() for any value outside its
        /// range.
        /// </summary>
        private int _selectedViewportTypeIndex;
        private string _searchText;
        private bool _allowDuplicates;
        /// <summary>
        /// Nothing in this class assigns IsProcessing or the progress values; their setters only
        /// raise change notifications.
        /// </summary>
        private bool _isProcessing;
        private int _currentProgress;
        private int _maxProgress;
        private string _progressText;
        /// <summary>
        /// Master list of unselected views, ignoring the search filter. A view leaves it when moved
        /// to SelectedViews and returns when moved back.
        /// </summary>
        private ObservableCollection<ViewItemModel> _allViews;
        
        // 处理器和外部事件
        private QuickSheetHandler _handler;
        /// <summary>
        /// Assigned from outside through the ExternalEvent property; CreateSheet raises it only
        /// after loading Handler with the sheet data.
        /// </summary>
        private ExternalEvent _externalEvent;
        private Document _doc;
        /// <summary>
        /// Created in the constructor, so the null-conditional Enqueue calls are skipped only if
        /// null is later assigned through MessageQueue.
        /// </summary>
        private BsToastQueue _messageQueue;
        #endregion

        #region Properties
        /// <summary>
        /// 处理器
        /// </summary>
        public QuickSheetHandler Handler
        {
            get { return _handler; }
            set { _handler = value; }
        }

        /// <summary>
        /// 外部事件
        /// </summary>
        public ExternalEvent ExternalEvent
        {
            get { return _externalEvent; }
            set { _externalEvent = value; }
        }

        /// <summary>
        /// 文档
        /// </summary>
        public Document Document
        {
            get { return _doc; }
            set { _doc = value; }
        }

        /// <summary>
        /// 消息队列
        /// </summary>
        public BsToastQueue MessageQueue
        {
            get { return _messageQueue; }
            set { _messageQueue = value; }
        }

        /// <summary>
        /// 可选视图列表
        /// </summary>
        public ObservableCollection<ViewItemModel> AvailableViews
        {
            get => _availableViews;
            set
            {
                _availableViews = value;
                OnPropertyChanged(nameof(AvailableViews));
            }
        }

        /// <summary>
        /// 已选择视图列表
        /// </summary>
        public ObservableCollection<ViewItemModel> SelectedViews
        {
            get => _selectedViews;
            set
            {
                _selectedViews = value;
                OnPropertyChanged(nameof(SelectedViews));
                // SelectedViewsCount is computed, so replacing the collection must announce it
                // too. In-place Add and Remove never reach this setter, which is why the move
                // methods raise it themselves.
                OnPropertyChanged(nameof(SelectedViewsCount));
            }
        }

        /// <summary>
        /// 图框类型列表
        /// </summary>
        public ObservableCollection<string> TitleBlocks
        {
            get => _titleBlocks;
            set
            {
                _titleBlocks = value;
                OnPropertyChanged(nameof(TitleBlocks));
            }
        }

        /// <summary>
        /// 视口类型列表
        /// </summary>
        public ObservableCollection<string> ViewportTypes
        {
            get => _viewportTypes;
            set
            {
                _viewportTypes = value;
                OnPropertyChanged(nameof(ViewportTypes));
            }
        }

        /// <summary>
        /// 选中的图框索引
        /// </summary>
        public int SelectedTitleBlockIndex
        {
            get => _selectedTitleBlockIndex;
            set
            {
                _selectedTitleBlockIndex = value;
                OnPropertyChanged(nameof(SelectedTitleBlockIndex));
            }
        }

        /// <summary>
        /// 选中的视口类型索引
        /// </summary>
        public int SelectedViewportTypeIndex
        {
            get => _selectedViewportTypeIndex;
            set
            {
                _selectedViewportTypeIndex = value;
                OnPropertyChanged(nameof(SelectedViewportTypeIndex));
            }
        }

        /// <summary>
        /// 搜索文本
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                // Each assignment rebuilds AvailableViews from _allViews immediately.
                FilterAvailableViews();
            }
        }

        /// <summary>
        /// 是否允许重复
        /// </summary>
        public bool AllowDuplicates
        {
            get => _allowDuplicates;
            set
            {
                _allowDuplicates = value;
                OnPropertyChanged(nameof(AllowDuplicates));
            }
        }

        /// <summary>
        /// 是否正在处理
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
        /// 当前进度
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
        /// 最大进度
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
        /// 进度文本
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
        /// 已选择视图数量
        /// </summary>
        public int SelectedViewsCount => SelectedViews?.Count ?? 0;

        #region Localized Text Properties
        /// <summary>
        /// 窗口标题
        /// </summary>
        public string TitleText
        {
            // Each localized getter walks the LanguageModel chain and uses the paired
            // LanguageModel method when any link is null or when reading the chain throws.
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.Name ?? Language.LanguageModel.lld(); } catch { return Language.LanguageModel.lld(); } }
        }

        /// <summary>
        /// 可用视图标题
        /// </summary>
        public string AvailableViewsText
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.AvailableViews ?? Language.LanguageModel.lle(); } catch { return Language.LanguageModel.lle(); } }
        }

        /// <summary>
        /// 已选视图标题
        /// </summary>
        public string SelectedViewsText
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.SelectedViews ?? Language.LanguageModel.llf(); } catch { return Language.LanguageModel.llf(); } }
        }

        /// <summary>
        /// 搜索占位符
        /// </summary>
        public string SearchPlaceholder
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.SearchPlaceholder ?? Language.LanguageModel.llg(); } catch { return Language.LanguageModel.llg(); } }
        }

        /// <summary>
        /// 图框类型
        /// </summary>
        public string TitleBlockText
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.TitleBlock ?? Language.LanguageModel.llh(); } catch { return Language.LanguageModel.llh(); } }
        }

        /// <summary>
        /// 视口类型
        /// </summary>
        public string ViewportTypeText
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.ViewportType ?? Language.LanguageModel.lli(); } catch { return Language.LanguageModel.lli(); } }
        }

        /// <summary>
        /// 允许重复
        /// </summary>
        public string AllowDuplicatesText
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.AllowDuplicates ?? Language.LanguageModel.llj(); } catch { return Language.LanguageModel.llj(); } }
        }

        /// <summary>
        /// 创建图纸按钮
        /// </summary>
        public string CreateSheetText
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.CreateSheet ?? Language.LanguageModel.llk(); } catch { return Language.LanguageModel.llk(); } }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        public string CancelText
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.Cancel ?? Language.LanguageModel.lpb(); } catch { return Language.LanguageModel.lpb(); } }
        }

        /// <summary>
        /// 添加按钮
        /// </summary>
        public string AddText
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.Add ?? Language.LanguageModel.lll(); } catch { return Language.LanguageModel.lll(); } }
        }

        /// <summary>
        /// 全部添加按钮
        /// </summary>
        public string AddAllText
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.AddAll ?? Language.LanguageModel.llm(); } catch { return Language.LanguageModel.llm(); } }
        }

        /// <summary>
        /// 移除按钮
        /// </summary>
        public string RemoveText
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.Remove ?? Language.LanguageModel.lln(); } catch { return Language.LanguageModel.lln(); } }
        }

        /// <summary>
        /// 全部移除按钮
        /// </summary>
        public string RemoveAllText
        {
            get { try { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.RemoveAll ?? Language.LanguageModel.lod(); } catch { return Language.LanguageModel.lod(); } }
        }

        /// <summary>
        /// 已选择视图统计文本
        /// </summary>
        public string ViewsSelectedText
        {
            // These last three getters have no try/catch, so only a null in the chain triggers the
            // llp(), llq() or llr() fallback.
            get { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.ViewsSelected ?? Language.LanguageModel.llp(); }
        }

        /// <summary>
        /// 已在图纸上标记文本
        /// </summary>
        public string OnSheetText
        {
            get { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.OnSheet ?? Language.LanguageModel.llq(); }
        }

        /// <summary>
        /// 需要复制标记文本
        /// </summary>
        public string NeedsDuplicateText
        {
            get { return Language.LanguageModel.Instance?.ToolForm?.QuickSheetForm?.NeedsDuplicate ?? Language.LanguageModel.llr(); }
        }
        #endregion
        #endregion

        #region Commands
        /// <summary>
        /// readonly, so the constructor is the only place these can be assigned.
        /// </summary>
        private readonly ICommand _addSelectedCommand;
        private readonly ICommand _addAllCommand;
        private readonly ICommand _removeSelectedCommand;
        private readonly ICommand _removeAllCommand;
        private readonly ICommand _createSheetCommand;

        public ICommand AddSelectedCommand => _addSelectedCommand;
        public ICommand AddAllCommand => _addAllCommand;
        public ICommand RemoveSelectedCommand => _removeSelectedCommand;
        public ICommand RemoveAllCommand => _removeAllCommand;
        public ICommand CreateSheetCommand => _createSheetCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// SearchText is left null, so the first FilterAvailableViews call shows every view.
        /// AllowDuplicates starts true, and Handler, ExternalEvent and Document stay null until set
        /// from outside.
        /// </summary>
        public QuickSheetViewModelNew()
        {
            AvailableViews = new ObservableCollection<ViewItemModel>();
            SelectedViews = new ObservableCollection<ViewItemModel>();
            TitleBlocks = new ObservableCollection<string>();
            ViewportTypes = new ObservableCollection<string>();
            _allViews = new ObservableCollection<ViewItemModel>();
            MessageQueue = new BsToastQueue();
            AllowDuplicates = true;

            // 初始化命令
            _addSelectedCommand = new RelayCommand(AddSelected);
            _addAllCommand = new RelayCommand(AddAll);
            _removeSelectedCommand = new RelayCommand(RemoveSelected);
            _removeAllCommand = new RelayCommand(RemoveAll);
            // Every handler takes an object argument and ignores it.
            _createSheetCommand = new RelayCommand<object>(CreateSheet);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Moves ticked views from the available list to the selected list, clearing IsSelected so
        /// they don't arrive pre-ticked. AvailableViews is edited in place, so the current search
        /// and order of the remaining items stay as they were.
        /// </summary>
        private void AddSelected(object obj)
        {
            var selected = AvailableViews.Where(v => v.IsSelected).ToList();
            foreach (var view in selected)
            {
                view.IsSelected = false;
                AvailableViews.Remove(view);
                SelectedViews.Add(view);
                // Also removing the view from _allViews keeps it from reappearing on the next
                // FilterAvailableViews call.
                _allViews.Remove(view);
            }
            OnPropertyChanged(nameof(SelectedViewsCount));
        }

        /// <summary>
        /// Moves only what the search currently shows. With 10 views, of which 3 match the search,
        /// AddAll moves those 3 and the other 7 stay in _allViews, hidden.
        /// </summary>
        private void AddAll(object obj)
        {
            // A snapshot is taken because the loop changes _allViews and SelectedViews.
            // AvailableViews is cleared once afterwards rather than item by item.
            var allAvailable = AvailableViews.ToList();
            foreach (var view in allAvailable)
            {
                view.IsSelected = false;
                SelectedViews.Add(view);
                _allViews.Remove(view);
            }
            AvailableViews.Clear();
            OnPropertyChanged(nameof(SelectedViewsCount));
        }

        /// <summary>
        /// Returns ticked views to _allViews and refilters, so each one reappears only if it
        /// matches the current search, in type-then-name order.
        /// </summary>
        private void RemoveSelected(object obj)
        {
            var selected = SelectedViews.Where(v => v.IsSelected).ToList();
            foreach (var view in selected)
            {
                view.IsSelected = false;
                SelectedViews.Remove(view);
                _allViews.Add(view);
            }
            FilterAvailableViews();
            OnPropertyChanged(nameof(SelectedViewsCount));
        }

        private void RemoveAll(object obj)
        {
            // Every selected view goes back into _allViews before SelectedViews is cleared;
            // clearing first would lose them.
            var allSelected = SelectedViews.ToList();
            foreach (var view in allSelected)
            {
                view.IsSelected = false;
                _allViews.Add(view);
            }
            SelectedViews.Clear();
            FilterAvailableViews();
            OnPropertyChanged(nameof(SelectedViewsCount));
        }

        /// <summary>
        /// Clears AvailableViews and re-adds the matches. A blank or whitespace search matches
        /// everything; otherwise the test is a case-insensitive substring check on ViewName or
        /// ViewType. For example, "PLAN" matches a view of type "FloorPlan" and one named "Level 1
        /// plan". Results are ordered by ViewType, then ViewName.
        /// </summary>
        private void FilterAvailableViews()
        {
            AvailableViews.Clear();

            var filtered = string.IsNullOrWhiteSpace(SearchText)
                ? _allViews
                : _allViews.Where(v => v.ViewName.ToLower().Contains(SearchText.ToLower()) ||
                                     v.ViewType.ToLower().Contains(SearchText.ToLower()));

            foreach (var view in filtered.OrderBy(v => v.ViewType).ThenBy(v => v.ViewName))
            {
                AvailableViews.Add(view);
            }
        }

        /// <summary>
        /// Checks run in order: no selected views, then a negative title block index, then an empty
        /// TitleBlocks list. Each enqueues its own message and stops. Only after all three pass are
        /// Handler, ExternalEvent and Document required.
        /// </summary>
        private void CreateSheet(object obj)
        {
            try
            {
                if (SelectedViews == null || SelectedViews.Count == 0)
                {
                    MessageQueue?.Enqueue(Language.LanguageModel.llu());
                    return;
                }

                if (SelectedTitleBlockIndex < 0)
                {
                    MessageQueue?.Enqueue(Language.LanguageModel.llv());
                    return;
                }

                if (TitleBlocks == null || TitleBlocks.Count == 0)
                {
                    MessageQueue?.Enqueue(Language.LanguageModel.llw());
                    return;
                }

                if (Handler != null && ExternalEvent != null && Document != null)
                {
                    string selectedTitleBlock = TitleBlocks[SelectedTitleBlockIndex];
                    // The viewport type is optional: a null list or an out-of-range index falls
                    // back to llx() instead of failing.
                    string selectedViewportType = SelectedViewportTypeIndex >= 0 && ViewportTypes != null && SelectedViewportTypeIndex < ViewportTypes.Count
                        ? ViewportTypes[SelectedViewportTypeIndex]
                        : Language.LanguageModel.llx();

                    // The handler receives a copy of SelectedViews, so later moves in the window
                    // don't alter it, along with this view model itself.
                    Handler.SetSheetData(
                        SelectedViews.ToList(),
                        selectedTitleBlock,
                        selectedViewportType,
                        AllowDuplicates,
                        Document,
                        this);

                    // Raise only queues the request, and the handler runs when Revit calls it, so
                    // whether sheets were created is not known when this method returns.
                    ExternalEvent.Raise();
                }
                else
                {
                    MessageQueue?.Enqueue(Language.LanguageModel.llz());
                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks, SetSheetData or Raise becomes a toast: lla()
                // followed by the exception message.
                MessageQueue?.Enqueue(Language.LanguageModel.lla() + ex.Message);
            }
        }

        /// <summary>
        /// 添加可用视图
        /// </summary>
        public void AddAvailableView(ViewItemModel view)
        {
            // Each call refilters the whole list, so adding n views one at a time rebuilds
            // AvailableViews n times.
            _allViews.Add(view);
            FilterAvailableViews();
        }
        #endregion
    }

    #region ViewItemModel
    /// <summary>
    /// 视图项模型
    /// </summary>
    public class ViewItemModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Only IsSelected raises PropertyChanged. The other properties are plain auto-properties,
        /// so bindings do not see changes made to them after an item is displayed.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// 视图ID
        /// </summary>
        public ElementId ViewId { get; set; }

        /// <summary>
        /// 视图名称
        /// </summary>
        public string ViewName { get; set; }

        /// <summary>
        /// 视图类型
        /// </summary>
        public string ViewType { get; set; }

        /// <summary>
        /// 是否已在图纸上
        /// </summary>
        public bool IsOnSheet { get; set; }

        /// <summary>
        /// 所在图纸编号
        /// </summary>
        public string SheetNumber { get; set; }

        /// <summary>
        /// 是否可以复制
        /// </summary>
        public bool CanDuplicate { get; set; }

        /// <summary>
        /// 是否被选择
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The equality guard skips notifications when the same value is set again, as when
                // the move methods clear a flag that is already false.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        /// <summary>
        /// 属性变化事件
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 触发属性变化事件
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
    #endregion
}
