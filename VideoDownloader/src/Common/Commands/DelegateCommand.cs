/*
 * Commands that run a delegate; whether they can run is asked again whenever WPF requeries
 * (CommandManager.InvalidateRequerySuggested).
 */
using System;
using System.Windows.Input;

namespace VideoDownloader.Common.Commands
{
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute) : this(execute, null)
        {
        }

        /// <summary>
        /// A null canExecute stays null, so CanExecute returns true for this command.
        /// </summary>
        public DelegateCommand(Action execute, Func<bool> canExecute)
            : base(parameter => execute(), canExecute == null ? (Func<object, bool>)null : parameter => canExecute())
        {
        }
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute) : this(execute, null)
        {
        }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // The command keeps no handlers of its own. The handlers are forwarded to
            // CommandManager, so CanExecute is asked again on every WPF requery.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(Cast(parameter));
        }

        public void Execute(object parameter)
        {
            _execute(Cast(parameter));
        }

        private static T Cast(object parameter)
        {
            // A null parameter gives default(T), for example 0 for an int. A non-null parameter of
            // another type throws InvalidCastException.
            return parameter == null ? default(T) : (T)parameter;
        }
    }
}
