/*
 * An ICommand that runs a parameterless action and whose availability is a plain flag. Setting
 * IsEnabled raises CanExecuteChanged so that bound controls re-query CanExecute.
 */
using System;
using System.Windows.Input;

namespace DazzleUI2.Demo.pages.ViewModel
{
    class DelegateCommand : ICommand
    {
        readonly Action action;
        bool isEnabled;

        public DelegateCommand(Action action)
        {
            this.action = action;
            isEnabled = true;
        }

        /// <summary>
        /// The parameter is ignored, and a direct call runs the action even when IsEnabled is
        /// false.
        /// </summary>
        public void Execute(object parameter)
        {
            action();
        }

        public bool CanExecute(object parameter)
        {
            return isEnabled;
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                // Raises CanExecuteChanged only on a real change.
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnCanExecuteChanged();
                }
            }
        }

        public event EventHandler CanExecuteChanged;

        protected virtual void OnCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, EventArgs.Empty);
        }
    }
}
