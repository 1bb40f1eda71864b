using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.QuickSelect
{
    public class ValueModel : BaseViewModel
    {
        // Category Parent Name
        private string _categoryParentName;

        //Get Category Parent Name
        public string categoryParentName
        {
            get => _categoryParentName;
            set
            {
                _categoryParentName = value;
            }
        }

        // ParameterParentName
        private string _parameterParentName;

        //Get ParameterParentName
        public string ParameterParentName
        {
            get => _parameterParentName;
            set
            {
                _parameterParentName = value;
            }
        }

        // ValueName
        private string _valueName = string.Empty;

        //Get ValueName
        public string ValueName
        {
            get => _valueName;
            set
            {
                _valueName = value;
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
                if (ElementCount > 0)
                {
                    return $"{ValueName} ({ElementCount})";
                }
                return ValueName;
            }
        }

        // CheckLevel3
        private bool _checkLevel3;

        // CheckLevel property
        public bool CheckLevel3
        {
            get => _checkLevel3;
            set
            {
                _checkLevel3 = value;
                // Event notification
                OnPropertyChanged(nameof(CheckLevel3));
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ValueModel()
        {
        }

        /// <summary>
        /// Constructor accepting value name
        /// </summary>
        public ValueModel(string valueName)
        {
            ValueName = valueName;
        }

        /// <summary>
        /// Constructor accepting value name and element count
        /// </summary>
        public ValueModel(string valueName, int elementCount)
        {
            ValueName = valueName;
            ElementCount = elementCount;
        }
    }
}
