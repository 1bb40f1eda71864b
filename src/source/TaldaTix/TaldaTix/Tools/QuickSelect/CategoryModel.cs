/*
 * Describes one category node in the quick-select tree. It holds the category name, the list of
 * ParameterModel children under it, a numeric element total and a first-level check flag. The
 * constructor fills the name, list and total once. The fixed "type" string marks the node as a
 * category.
 */
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using System.Collections.Generic;

namespace TaldaTix.Tools.QuickSelect
{
    public class CategoryModel : BaseViewModel
    {
        // CategoryName
        private string _categoryName = string.Empty;

        //Get CategoryName
        public string CategoryName
        {
            get => _categoryName;
            set
            {
                _categoryName = value;
            }
        }
        // CheckLevel1
        private bool _checkLevel1;

        // CheckLevel1 property
        public bool CheckLevel1
        {
            get => _checkLevel1;
            // Only this setter in the class raises PropertyChanged, so a bound check box follows
            // changes. Reassigning the name, list or total after binding does not refresh the
            // view.
            set
            {
                _checkLevel1 = value;
                // Event notification
                OnPropertyChanged(nameof(CheckLevel1));
            }
        }

        // ListParameter
        private List<ParameterModel> _listParameter;

        //Get Collection ParameterModel
        public List<ParameterModel> ListParameter
        {
            get => _listParameter;
            set
            {
                _listParameter = value;
            }
        }

        // numberElements
        private double _numberElements;

        //Get numberElements
        public double numberElements
        {
            get => _numberElements;
            set
            {
                _numberElements = value;
            }
        }

        /// <summary>
        /// The parameter list is stored as the same reference with no copy or null check, so later
        /// edits to the caller's list show up here.
        /// </summary>
        public CategoryModel(string categoryName, List<ParameterModel> listParameter, double numberelements)
        {
            // Initialize properties in constructor
            CategoryName = categoryName;
            ListParameter = listParameter;
            numberElements = numberelements;
        }

        /// <summary>
        /// Identifies this node type
        /// </summary>
        public string type => "category";
    }
}
