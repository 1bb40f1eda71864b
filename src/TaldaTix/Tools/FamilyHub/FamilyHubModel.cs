/*
 * Backs a family-browsing window with two tabs: all families and the user's favourites. Each tab
 * is fetched page by page from FamilyHubService, and the KeyWord setter decides whether those
 * calls search by keyword. Fetched pages build up in _allFamilies and _myFamilies, which keep
 * every loaded record. ApplyFilterAndSort then writes a category-filtered, sorted copy into the
 * items of AllFamilies or MyFamilies, which the view shows. The Get methods reset a tab to page 0,
 * and the LoadMore methods append the next page. Upload and download requests are recorded on the
 * shared RequestHandler and carried out by raising the Revit ExternalEvent.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using TaldaTix.Extensions;
using TaldaTix.HTTP_Services;
using TaldaTix.HTTP_Services.Extensions;
using TaldaTix.HTTP_Services.FamilyHub;
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.Models;
using TaldaTix.Models.FamilyHub;
using TaldaTix.Models.ModelessDialog;
using TaldaTix.Models.MVVM;
using TaldaTix.Models.Pagination;
using TaldaTix.Tools.InternalExternalEvent;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.WebSockets;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TaldaTix.Tools.FamilyHub
{
    public partial class FamilyHubViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// The collapsed category bar shows this many entries, counting FilterAllCategory, which is
        /// always first once categories are processed.
        /// </summary>
        private const int CategoriesToShow = 6;
        /// <summary>
        /// A normalized keyword shorter than this counts as no keyword, so the unfiltered service
        /// calls are used.
        /// </summary>
        private const int searchKeywordCountThreshold = 2;
        /// <summary>
        /// Debounce delay in milliseconds between the last keystroke and the search request.
        /// </summary>
        private const int SearchDelayTime = 400;
        private bool _isAllViewActive = true;
        private List<string> _allCategories = new List<string>();
        private ObservableCollection<string> _categories = new ObservableCollection<string>();
        private List<FamilyModel> _allFamilies = new List<FamilyModel>();
        private List<FamilyModel> _myFamilies = new List<FamilyModel>();
        /// <summary>
        /// Set to false when a next-page request comes back empty, so LoadMoreFamilyAsync stops
        /// requesting; GetFamilyAsync sets it back to true.
        /// </summary>
        private bool _hasMoreFamilies = true;
        private bool _hasMoreSavedFamilies = true;
        private string _searchKeyWord;
        /// <summary>
        /// The keyword of the last search that got past the debounce delay; KeyWord compares
        /// against it to skip re-running an identical search.
        /// </summary>
        private string _previousSearchKeyword;
        /// <summary>
        /// Belongs to the pending debounced search; cancelling it stops that search during its
        /// delay.
        /// </summary>
        private CancellationTokenSource _cts;
        #endregion
        #region Methods

        RequestHandler _handler;
        ExternalEvent _exEvent;

        public ICommand UploadFamilyCommand { get; set; }
        public ICommand DownloadFamilyCommand { get; set; }

        /// <summary>
        /// Quyết định xem chế độ tìm kiếm, tab all hoặc tab favourites
        /// Mặc định là false cho tab favourites
        /// </summary>
        public bool IsAllViewActive
        {
            get => _isAllViewActive;
            set
            {
                _isAllViewActive = value;
                OnPropertyChanged(nameof(IsAllViewActive));
            }
        }

        #region Data binding

        #region FamilyHubSearch

        private string _keyWord;

        public string KeyWord
        {
            get => _keyWord;
            set
            {
                _keyWord = value;

                // Chuyển chữ có dấu thành không dấu
                string standardTypedKeyWord =
                    (_keyWord ?? "").RemoveSign4VietnameseString().ToLower().Trim().Replace(" ", string.Empty);

                // Chỉ coi như có từ khóa tìm kiếm khi độ dài từ khóa từ 2 ký tự trở lên
                _searchKeyWord = standardTypedKeyWord.Length < searchKeywordCountThreshold ? null : standardTypedKeyWord;

                // Kiểm tra và hủy lần tìm kiếm trước (nếu có) và thiết lập lại CancellationToken mới
                _cts?.Cancel();
                // The previous token has already been cancelled at this point. If the normalized
                // keyword matches the last executed search, no new search starts, so typing that
                // only changes case, spaces or accents costs nothing.
                if (_searchKeyWord == _previousSearchKeyword)
                {
                    OnPropertyChanged();
                    return;
                }
                _cts = new CancellationTokenSource();
                // Runs without being awaited so the setter returns at once. Errors and
                // cancellation are absorbed inside SearchAndGetFamiliesAsync.
                _ = SearchAndGetFamiliesAsync(_cts.Token);

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Cancels any search still waiting out its debounce delay, for example when the category
        /// changes.
        /// </summary>
        internal void StopSearchingTask()
        {
            _cts?.Cancel();
        }

        /// <summary>
        /// Waits SearchDelayTime first, so each keystroke cancels the wait before any request is
        /// made. It then routes to the active tab's fetch, which reads _searchKeyWord. All
        /// exceptions are swallowed, so a failed search leaves the current lists as they were.
        /// </summary>
        private async Task SearchAndGetFamiliesAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(SearchDelayTime, token);
                if (token.IsCancellationRequested)
                    return;
                // Recorded only after the delay finishes, so a cancelled search never counts as
                // the previous keyword.
                _previousSearchKeyword = _searchKeyWord;
                if (IsAllViewActive)
                    await GetFamilyAsync();
                else
                    await GetMyFavouriteFamiliesAsync();
            }
            catch (TaskCanceledException) { }
            catch (Exception) { }
        }
        #endregion

        #region Filter
        public ObservableCollection<string> Categories
        {
            get => _categories;
            set
            {
                _categories = value;
                OnPropertyChanged(nameof(Categories));
            }
        }

        private bool _showAllCategories = false;
        private bool _hasMoreCategories = false;

        public bool ShowAllCategories
        {
            get => _showAllCategories;
            set
            {
                _showAllCategories = value;
                OnPropertyChanged(nameof(ShowAllCategories));
                // Rebuilds the visible category list immediately, so toggling expand or collapse
                // takes effect without a new fetch.
                UpdateCategoriesDisplay();
            }
        }

        public bool HasMoreCategories
        {
            get => _hasMoreCategories;
            set
            {
                _hasMoreCategories = value;
                OnPropertyChanged(nameof(HasMoreCategories));
            }
        }

        private string _selectedCategory;

        public string SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                _selectedCategory = value;
                // Cancels a pending keyword search before filtering the data that is already
                // loaded.
                StopSearchingTask();
                OnPropertyChanged(nameof(SelectedCategory));
                // Filtering reruns on both tabs from the full source lists, so switching
                // categories never loses records hidden by an earlier filter.
                FilterAndSortFamilies();
            }
        }

        /// <summary>
        /// Cập nhật danh sách category hiển thị dựa vào _showAllCategories
        /// </summary>
        private void UpdateCategoriesDisplay()
        {
            // Categories is cleared and refilled in place. The current selection is saved first
            // because the bound control may lose it while the list is empty.
            var previousSelected = _selectedCategory;
            Categories.Clear();

            List<string> categoriesToShow = _showAllCategories ? _allCategories : _allCategories.Take(CategoriesToShow).ToList();

            foreach (var category in categoriesToShow)
            {
                Categories.Add(category);
            }
            // For example, 10 distinct categories plus FilterAllCategory make 11 entries.
            // Collapsed, the bar shows the first 6, and HasMoreCategories is true because 11 > 6.
            HasMoreCategories = _allCategories.Count > CategoriesToShow;

            if (previousSelected != null && Categories.Contains(previousSelected))
            {
                // Assigns the field rather than the property, so restoring the selection neither
                // cancels a search nor re-filters. The PropertyChanged notification below then
                // refreshes the binding.
                _selectedCategory = previousSelected;
            }
            else
            {
                // A selection that is no longer in the visible list falls back to
                // FilterAllCategory, meaning no category filter.
                _selectedCategory = FilterAllCategory;
            }
            OnPropertyChanged(nameof(SelectedCategory));
        }

        private int _sortOption;

        public int SortOption
        {
            get => _sortOption;
            set
            {
                _sortOption = value;
                OnPropertyChanged(nameof(SortOption));
                // Re-sorts both tabs from their full source lists without fetching again.
                FilterAndSortFamilies();
            }
        }
        #endregion

        #region Loading và phân trang
        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set { _isLoading = value; OnPropertyChanged(nameof(IsLoading)); }
        }

        private bool _hasNoFamilies;

        public bool HasNoFamilies
        {
            get { return _hasNoFamilies; }
            set { _hasNoFamilies = value; OnPropertyChanged(nameof(HasNoFamilies)); }
        }

        private bool _hasNoFavourites;

        public bool HasNoFavourites
        {
            get { return _hasNoFavourites; }
            set { _hasNoFavourites = value; OnPropertyChanged(nameof(HasNoFavourites)); }
        }


        /// <summary>
        /// Holds the last page response for the All tab. Its items are overwritten with the
        /// filtered list, while pageIndex and total follow the server's pagination.
        /// </summary>
        private PaginationModel<FamilyModel> _allFamiliesPage;

        public PaginationModel<FamilyModel> AllFamilies
        {
            get { return _allFamiliesPage; }
            set { _allFamiliesPage = value; OnPropertyChanged(nameof(AllFamilies)); }
        }

        private PaginationModel<FamilyModel> _myFamiliesPage;

        public PaginationModel<FamilyModel> MyFamilies
        {
            get { return _myFamiliesPage; }
            set { _myFamiliesPage = value; OnPropertyChanged(nameof(MyFamilies)); }
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Only UploadFamilyCommand is assigned here.
        /// </summary>
        public FamilyHubViewModel(ExternalEvent _exEvent, RequestHandler _handler)
        {
            this._handler = _handler;
            this._exEvent = _exEvent;
            UploadFamilyCommand = new RelayCommand<frmFamilyHub>(UploadFamilyDialog);
        }

        #endregion

        #region Categories processing

        /// <summary>
        /// Thu thập và xử lý tất cả category xuất hiện trong các danh sách family đã lấy nay lần đầu
        /// </summary>
        private void ProcessFamilyCategories(List<FamilyModel> families)
        {
            // An empty or null list returns early, so the category bar keeps whatever it showed
            // before.
            if (families == null || !families.Any())
                return;
            // Collects categories across every loaded family, drops duplicates and sorts them
            // alphabetically. FilterAllCategory is then put in front.
            var allCategories = families
                .Where(f => f.categories != null)
                .SelectMany(f => f.categories)
                .Distinct()
                .OrderBy(c => c)
                .ToList();
            _allCategories = new List<string> { FilterAllCategory };
            _allCategories.AddRange(allCategories);

            // Hiển thị categories
            UpdateCategoriesDisplay();
        }

        #endregion

        #region Lọc và Sắp xếp Families
        /// <summary>
        /// Lọc, sắp xếp families theo các giá trị đã nhập
        /// </summary>
        public void FilterAndSortFamilies()
        {
            // Both tabs are filtered with the same category and sort option, even though only one
            // is visible.
            ApplyFilterAndSort(_allFamilies, AllFamilies);
            ApplyFilterAndSort(_myFamilies, MyFamilies, false);
        }

        private void ApplyFilterAndSort(List<FamilyModel> sourceList, PaginationModel<FamilyModel> targetCollection, bool isAll = true)
        {
            // Returns without touching the target when the source is empty or null, so its items
            // and the empty-state flag stay as they were.
            if (sourceList == null || !sourceList.Any() || targetCollection == null)
                return;
            var filteredFamilies = sourceList.AsEnumerable();

            // Empty, null and FilterAllCategory all mean no category filter.
            if (!string.IsNullOrEmpty(_selectedCategory) && _selectedCategory != FilterAllCategory)
            {
                filteredFamilies = filteredFamilies.Where(f => f.categories != null && f.categories.Contains(_selectedCategory));
            }
            // Áp dụng sort theo option
            switch (_sortOption)
            {
                case 0: // Sort by date (newest first)
                    filteredFamilies = filteredFamilies.OrderByDescending(f => f.creationDate);
                    break;
                case 1: // Sort by download
                    filteredFamilies = filteredFamilies.OrderByDescending(f => f.downloadCount);
                    break;
                case 2: // Sort by family name
                    filteredFamilies = filteredFamilies.OrderBy(f => f.familyFileNameWithoutExtension);
                    break;
            }

            // Cập nhật target collection
            targetCollection.items = filteredFamilies.ToList();

            if (isAll)
                HasNoFamilies = targetCollection.items == null || !targetCollection.items.Any();
            else
                HasNoFavourites = targetCollection.items == null || !targetCollection.items.Any();
        }
        #endregion

        #region Lấy các families
        /// <summary>
        /// Reloads the All tab from page 0 and replaces any previously loaded pages. It does not
        /// check IsLoading, so it can run while a LoadMore call is in flight.
        /// </summary>
        public async Task GetFamilyAsync()
        {
            IsLoading = true;
            _hasMoreFamilies = true;
            try
            {
                if (_searchKeyWord == null)
                {
                    var result = await FamilyHubService.GetFamilyAsync(0);

                    // When CheckConnect fails, AllFamilies and _allFamilies keep their previous
                    // contents.
                    if (result.CheckConnect(false))
                    {
                        AllFamilies = result.result;
                        // _allFamilies takes its own copy of the items, because ApplyFilterAndSort
                        // later replaces AllFamilies.items with the filtered subset.
                        _allFamilies = AllFamilies.items?.ToList() ?? new List<FamilyModel>();
                        ProcessFamilyCategories(_allFamilies);
                        ApplyFilterAndSort(_allFamilies, AllFamilies);
                    }
                }
                else
                {
                    var result = await FamilyHubService.GetFamilyByKeyWordAsync(0, _searchKeyWord);
                    if (result.CheckConnect(false))
                    {
                        AllFamilies = result.result;
                        _allFamilies = AllFamilies.items?.ToList() ?? new List<FamilyModel>();
                        ProcessFamilyCategories(_allFamilies);
                        ApplyFilterAndSort(_allFamilies, AllFamilies);
                    }
                }
            }
            finally
            {
                IsLoading = false;
                // Runs even when the request failed, so the empty-state flag always matches
                // whatever AllFamilies holds afterwards.
                HasNoFamilies = AllFamilies?.items == null || !AllFamilies.items.Any();
            }
        }

        /// <summary>
        /// Region này sẽ load thêm bản ghi cho phần grid hiển thị
        /// </summary>
        public async Task LoadMoreFamilyAsync()
        {
            // IsLoading stops overlapping page requests, for example repeated scroll events.
            if (IsLoading || !_hasMoreFamilies)
                return;
            // For example, with 40 families loaded and a total of 40, no request is made.
            if (!AllFamilies.IsNotNull() || _allFamilies.Count >= AllFamilies.total)
                return;

            IsLoading = true;

            try
            {
                if (_searchKeyWord == null)
                {
                    // Asks for the page after the last one received, using the same keyword mode
                    // that loaded page 0.
                    var result = await FamilyHubService.GetFamilyAsync(AllFamilies.pageIndex + 1);

                    if (result.CheckConnect(false))
                    {
                        if (result.result.items == null || !result.result.items.Any())
                        {
                            _hasMoreFamilies = false;
                            return;
                        }

                        AllFamilies.pageIndex = result.result.pageIndex;
                        // Appends to the unfiltered list, then rebuilds categories and the
                        // displayed items from all loaded pages together.
                        _allFamilies = _allFamilies.Concat(result.result.items).ToList();
                        AllFamilies.total = result.result.total;
                        ProcessFamilyCategories(_allFamilies);
                        ApplyFilterAndSort(_allFamilies, AllFamilies);

                    }
                }
                else
                {
                    var result = await FamilyHubService.GetFamilyByKeyWordAsync(AllFamilies.pageIndex + 1, _searchKeyWord);
                    if (result.CheckConnect(false))
                    {
                        if (result.result.items == null || !result.result.items.Any())
                        {
                            _hasMoreFamilies = false;
                            return;
                        }

                        AllFamilies.pageIndex = result.result.pageIndex;
                        _allFamilies = _allFamilies.Concat(result.result.items).ToList();
                        AllFamilies.total = result.result.total;
                        ProcessFamilyCategories(_allFamilies);
                        ApplyFilterAndSort(_allFamilies, AllFamilies);
                    }
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// The favourites counterpart of GetFamilyAsync. It resets paging to page 0 but does not
        /// rebuild categories, so the category bar always comes from the All tab's families.
        /// </summary>
        public async Task GetMyFavouriteFamiliesAsync()
        {
            IsLoading = true;
            _hasMoreSavedFamilies = true;
            try
            {

                if (_searchKeyWord == null)
                {
                    var result = await FamilyHubService.GetMyFavouriteFamiliesAsync(0);
                    if (result.CheckConnect(false))
                    {
                        MyFamilies = result.result;
                        _myFamilies = MyFamilies.items?.ToList() ?? new List<FamilyModel>();
                        ApplyFilterAndSort(_myFamilies, MyFamilies, false);
                    }
                }
                else
                {
                    var result = await FamilyHubService.GetMyFavouriteFamiliesByKeyWordAsync(0, _searchKeyWord);
                    if (result.CheckConnect(false))
                    {
                        MyFamilies = result.result;
                        _myFamilies = MyFamilies.items?.ToList() ?? new List<FamilyModel>();
                        ApplyFilterAndSort(_myFamilies, MyFamilies, false);
                    }
                }
            }
            finally
            {
                IsLoading = false;
                HasNoFavourites = MyFamilies?.items == null || !MyFamilies.items.Any();
            }
        }

        /// <summary>
        /// Works like LoadMoreFamilyAsync for the favourites tab and shares the same IsLoading
        /// guard. The two tabs therefore cannot load more at the same time.
        /// </summary>
        public async Task LoadMoreMyFavouriteFamiliesAsync()
        {
            if (IsLoading || !_hasMoreSavedFamilies)
                return;
            // The same stop rule as the All tab: no MyFamilies yet, or every record up to total
            // already loaded.
            if (!MyFamilies.IsNotNull() || _myFamilies.Count >= MyFamilies.total)
                return;
            IsLoading = true;

            try
            {

                if (_searchKeyWord == null)
                {
                    var result = await FamilyHubService.GetMyFavouriteFamiliesAsync(MyFamilies.pageIndex + 1);
                    if (result.CheckConnect(false))
                    {
                        if (result.result.items == null || !result.result.items.Any())
                        {
                            _hasMoreSavedFamilies = false;
                            return;
                        }

                        MyFamilies.pageIndex = result.result.pageIndex;
                        _myFamilies = _myFamilies.Concat(result.result.items).ToList();
                        MyFamilies.total = result.result.total;
                        ApplyFilterAndSort(_myFamilies, MyFamilies, false);
                    }
                }
                else
                {
                    var result = await FamilyHubService.GetMyFavouriteFamiliesByKeyWordAsync(MyFamilies.pageIndex + 1, _searchKeyWord);
                    if (result.CheckConnect(false))
                    {
                        if (result.result.items == null || !result.result.items.Any())
                        {
                            _hasMoreSavedFamilies = false;
                            return;
                        }

                        MyFamilies.pageIndex = result.result.pageIndex;
                        _myFamilies = _myFamilies.Concat(result.result.items).ToList();
                        MyFamilies.total = result.result.total;
                        ApplyFilterAndSort(_myFamilies, MyFamilies, false);
                    }
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        #endregion

        #region REvit API call
        /// <summary>
        /// Mở cửa sổ Upload Family Dialog
        /// </summary>
        private void UploadFamilyDialog(object window)
        {
            // The window argument is not used. The request kind is stored on the handler, and
            // Raise asks Revit to run the handler in a context where the API may be called.
            _handler.Request.Make(RequestId.UploadFamily);
            _exEvent.Raise();
        }
        public void DownloadFamily(FamilyModel model)
        {
            // The family must be set before Raise so the handler can read it when Revit runs the
            // event.
            _handler.CurrentFamily = model;
            _handler.Request.Make(RequestId.DownloadFamily);
            _exEvent.Raise();
        }

        public void OpenBatchUploadDialog()
        {
            // The batch upload window gets the same ExternalEvent and RequestHandler, so its
            // requests go through the same handler. Show opens it modelessly.
            var batchUploadWindow = new frmBatchUpload(new BatchUploadViewModel(_exEvent, _handler));
            batchUploadWindow.Show();
        }
        #endregion
        #endregion
    }
}
