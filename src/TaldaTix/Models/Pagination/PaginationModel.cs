using System.Collections.Generic;
using TaldaTix.Models.MVVM;

namespace TaldaTix.Models.Pagination
{
    /// <summary>
    /// Một trang kết quả của máy chủ: các bản ghi, tổng số bản ghi và chỉ số trang (bắt đầu từ 0)
    /// </summary>
    public class PaginationModel<T> : BaseViewModel
    {
        private List<T> _items = new List<T>();
        private int _total;
        private int _pageIndex;

        public List<T> items
        {
            get => _items;
            set { _items = value; OnPropertyChanged(nameof(items)); }
        }

        public int total
        {
            get => _total;
            set { _total = value; OnPropertyChanged(nameof(total)); }
        }

        public int pageIndex
        {
            get => _pageIndex;
            set { _pageIndex = value; OnPropertyChanged(nameof(pageIndex)); }
        }
    }
}
