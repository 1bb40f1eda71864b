/*
 * Wraps a delegate, and an optional test, as a WPF command with a parameter typed T. CanExecute is
 * asked again whenever WPF's CommandManager suggests a requery.
 */
using System.Windows.Input;

namespace TaldaTix.Models.MVVM
{
    // The non-generic RelayCommand is TaldaTix.Tools.FamilyConvertor.RelayCommand.
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Predicate<T> canExecute;

        public RelayCommand(Action<T> execute, Predicate<T> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Lets a Func be passed where a Predicate is expected; a null Func leaves the command
        /// always able to run.
        /// </summary>
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
            : this(execute, canExecute == null ? null : new Predicate<T>(canExecute))
        {
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// A parameter that is not a T, null included, is passed on as default(T); with no test,
        /// the command can always run.
        /// </summary>
        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter is T t ? t : default) ?? true;

        public void Execute(object parameter) => execute(parameter is T t ? t : default);
    }
}
