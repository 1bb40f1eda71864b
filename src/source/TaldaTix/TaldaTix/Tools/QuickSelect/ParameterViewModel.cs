/*
 * A minimal bindable wrapper that holds one parameter name and raises PropertyChanged whenever the
 * name is reassigned.
 */
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.QuickSelect
{
    public class ParameterViewModel : BaseViewModel
    {
        // ParameterName
        private string _parameterName = string.Empty;

        //Get ParameterName
        public string ParameterName
        {
            get => _parameterName;
            set
            {
                _parameterName = value;
                OnPropertyChanged(nameof(ParameterName));
            }
        }

        /// <summary>
        /// Constructor accepting parameter name
        /// </summary>
        public ParameterViewModel(string parameterName)
        {
            // The notification raised here during construction can reach no handler, since nothing
            // has subscribed yet; the value is simply stored.
            ParameterName = parameterName;
        }
    }
}
