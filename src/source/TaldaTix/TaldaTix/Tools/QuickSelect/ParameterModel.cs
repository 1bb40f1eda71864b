/*
 * Models one parameter node beneath a category in the quick-select tree. It holds its values as
 * ValueModel entries in an ObservableCollection. It carries the parent category name, the Revit
 * BuiltInCategory, a second-level check flag and a loaded-data flag. DisplayName is computed from
 * ParameterName and ElementCount, so ElementCount changes also notify DisplayName. A new instance
 * starts with one placeholder value entry.
 */
using Autodesk.Revit.DB;
using TaldaTix.Models.MVVM;
using System.Collections.ObjectModel;

namespace TaldaTix.Tools.QuickSelect
{
    public class ParameterModel : BaseViewModel
    {
        // CategoryParent Name
        private string _categoryParentName;

        //CategoryParent Name
        public string categoryParentName
        {
            get => _categoryParentName;
            set
            {
                _categoryParentName = value;
            }
        }

        // BuiltInCategory (for API calls)
        private Autodesk.Revit.DB.BuiltInCategory _builtInCategory;

        //BuiltInCategory property
        public Autodesk.Revit.DB.BuiltInCategory builtInCategory
        {
            get => _builtInCategory;
            set
            {
                _builtInCategory = value;
            }
        }

        // ParameterName
        private string _parameterName = string.Empty;

        //Get ParameterName
        public string ParameterName
        {
            get => _parameterName;
            set
            {
                _parameterName = value;
            }
        }


        // ElementCount
        private int _elementCount = 0;

        // ElementCount property
        public int ElementCount
        {
            get => _elementCount;
            set
            {
                // DisplayName has no backing field or setter, so it gets a separate notification
                // here. Without it, a bound label would keep the old count.
                _elementCount = value;
                OnPropertyChanged(nameof(ElementCount));
                OnPropertyChanged(nameof(DisplayName)); // Notify that DisplayName changed
            }
        }

        /// <summary>
        /// Gets the display name including element count
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Worked example: ParameterName "Width" with ElementCount 3 gives "Width (3)". A
                // count of 0 or below gives just "Width".
                if (ElementCount > 0)
                {
                    return $"{ParameterName} ({ElementCount})";
                }
                return ParameterName;
            }
        }

        // CheckLevel2
        private bool _checkLevel2;

        // CheckLevel property
        public bool CheckLevel2
        {
            get => _checkLevel2;
            set
            {
                _checkLevel2 = value;
                // Event notification
                OnPropertyChanged(nameof(CheckLevel2));
            }
        }

        // LoadedData
        private bool _loadedData;

        // LoadedData property
        public bool LoadedData
        {
            get => _loadedData;
            set
            {
                // No change notification is raised, so this flag is only reliable when read from
                // code, not through a binding.
                _loadedData = value;
            }
        }

        /// <summary>
        /// Identifies this node type
        /// </summary>
        public string type => "parameter";

        private ObservableCollection<ValueModel> _listValue;

        /// <summary>
        /// Values belonging to this parameter
        /// </summary>
        public ObservableCollection<ValueModel> listValue
        {
            get => _listValue;
            set
            {
                // Replacing the whole collection notifies the binding to re-read it. Adds and
                // removes on the existing collection notify through ObservableCollection itself.
                _listValue = value;
                OnPropertyChanged(nameof(listValue));
            }
        }

        /// <summary>
        /// Constructor accepting parameter name
        /// </summary>
        public ParameterModel(string parameterName)
        {
            // Initialize properties in constructor
            ParameterName = parameterName;
            // The list is seeded with one ValueModel carrying the NoParamater caption, so a new
            // parameter has one entry rather than an empty list.
            listValue = new ObservableCollection<ValueModel>();
            ValueModel parameter = new ValueModel(Language.LanguageModel.Instance.ToolForm.SearchElementForm.NoParamater);
            listValue.Add(parameter);
        }
    }
}
