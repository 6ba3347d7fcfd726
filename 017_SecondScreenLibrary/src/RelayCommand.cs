/*
 * ICommand that passes Execute on to the delegate given at construction and always reports itself
 * enabled. RaiseCanExecuteChanged lets a caller make bound controls query CanExecute again.
 */
using System;
using System.Windows.Input;

namespace SecondScreenLibrary
{
    class RelayCommand : ICommand
    {
        private Action<object> _action;

        public RelayCommand(Action<object> action)
        {
            _action = action;
        }

        public bool CanExecute(object parameter)
        {
            // Whether the command is enabled or not.
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // The action to execute.
            _action(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
