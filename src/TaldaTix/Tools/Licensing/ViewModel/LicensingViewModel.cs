using System;
using System.Threading.Tasks;
using TaldaTix.Language.Tool_Form;
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.Licensing.ViewModel
{
    /// <summary>
    /// What the licensing windows share: their strings, the error shown, the busy state
    /// while the server is asked, and closing.
    /// </summary>
    public class LicensingViewModel : BaseViewModel
    {
        private string error;
        private bool busy;

        public event EventHandler CloseRequested;

        public LicenseFormModel Strings => LicensingText.Strings;

        public string Error
        {
            get => error;
            set
            {
                error = value;
                OnPropertyChanged(nameof(Error));
                OnPropertyChanged(nameof(HasError));
            }
        }

        public bool HasError => !string.IsNullOrEmpty(error);

        public bool Busy
        {
            get => busy;
            set
            {
                busy = value;
                OnPropertyChanged(nameof(Busy));
            }
        }

        /// <summary>
        /// Runs one call to the server at a time; what goes wrong becomes the error.
        /// </summary>
        protected async Task Run(Func<Task> action)
        {
            if (Busy) return;

            Busy = true;
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                Error = ex.Message;
            }
            finally
            {
                Busy = false;
            }
        }

        public void Close() => CloseRequested?.Invoke(this, EventArgs.Empty);
    }
}
