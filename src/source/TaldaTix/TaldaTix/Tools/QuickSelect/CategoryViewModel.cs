/*
 * Holds a category name with its parameter view models for binding; only replacing the parameter
 * list raises a change notification, while setting the name does not.
 */
using TaldaTix.Models.MVVM;
using System.Collections.Generic;

namespace TaldaTix.Tools.QuickSelect
{
    public class CategoryViewModel : BaseViewModel
    {
        // ParameterViewModel Collection
        private List<ParameterViewModel> _listParameters;

        //Get Collection ParameterModel
        public List<ParameterViewModel> ListParameters
        {
            get => _listParameters;
            set
            {
                // A plain List<T> raises no events, so a bound view refreshes only when a whole
                // new list is assigned here, not when items change.
                _listParameters = value;
                // Event notification
                OnPropertyChanged(nameof(ListParameters));
            }
        }

        // CategoryName
        private string _categoryName;

        //Get CategoryName
        public string CategoryName
        {
            get => _categoryName;
            set
            {
                _categoryName = value;
            }
        }

        public CategoryViewModel(string categoryName, List<ParameterViewModel> ListParameters)
        {
            // Initialize properties in constructor
            CategoryName = categoryName;
            // Writing the field directly skips the notification during construction and keeps the
            // caller's own list instance.
            _listParameters = ListParameters;
        }
    }
}
