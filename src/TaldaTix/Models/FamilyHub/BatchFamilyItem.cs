using TaldaTix.Models.MVVM;

namespace TaldaTix.Models.FamilyHub
{
    /// <summary>
    /// A loadable family of the open model, listed for batch upload.
    /// </summary>
    public class BatchFamilyItem : BaseViewModel
    {
        private bool _isSelected = true;

        public long FamilyId { get; set; }
        public string FamilyName { get; set; }
        public string CategoryName { get; set; }
        public int CategoryId { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set { _isSelected = value; OnPropertyChanged(nameof(IsSelected)); }
        }
    }
}
