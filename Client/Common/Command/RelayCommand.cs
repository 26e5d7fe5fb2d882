/*
 * An ICommand that delegates Execute and CanExecute to supplied delegates and ties
 * CanExecuteChanged to WPF's CommandManager re-query.
 */
using System;
using GalaSoft.MvvmLight.Command;

namespace Common.Command
{
    public class RelayCommand : System.Windows.Input.ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // A null execute fails at construction rather than on first use.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
            _canExecute = canExecute;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public bool CanExecute(object parameter)
        {
            // Without a predicate, the command is always executable.
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {

            // Handlers attach to CommandManager.RequerySuggested, so WPF re-evaluates CanExecute
            // on its own triggers instead of this class raising the event.
            add { System.Windows.Input.CommandManager.RequerySuggested += value; }
            remove { System.Windows.Input.CommandManager.RequerySuggested -= value; }
        }

    }
}
