// Stand-in for Prism 4 (Microsoft.Practices.Prism.Commands): DelegateCommand and DelegateCommand<T>.
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>An ICommand whose Execute and CanExecute hand on to delegates.</summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly Action<object> _executeMethod;
        private readonly Func<object, bool> _canExecuteMethod;

        protected DelegateCommandBase(Action<object> executeMethod, Func<object, bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        /// <summary>
        /// Subscribers are held strongly in this stub, unlike Prism 4, which keeps
        /// CanExecuteChanged handlers as weak references.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return _canExecuteMethod(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            _executeMethod(parameter);
        }
    }

    /// <summary>A command with a parameter of type T.</summary>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, o => true)
        {
        }

        /// <summary>
        /// T is not checked in this stub, unlike Prism 4, which throws InvalidCastException when T
        /// is a value type other than Nullable.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(o => executeMethod((T)o), o => canExecuteMethod((T)o))
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
        }

        public bool CanExecute(T parameter)
        {
            return ((ICommand)this).CanExecute(parameter);
        }

        public void Execute(T parameter)
        {
            ((ICommand)this).Execute(parameter);
        }
    }

    /// <summary>A command without a parameter.</summary>
    public class DelegateCommand : DelegateCommandBase
    {
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(o => executeMethod(), o => canExecuteMethod())
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
        }

        public bool CanExecute()
        {
            return ((ICommand)this).CanExecute(null);
        }

        public void Execute()
        {
            ((ICommand)this).Execute(null);
        }
    }
}
