using System;
using System.Diagnostics;
using System.Windows.Input;

namespace DazzleUI2.Demo.pages.ViewModel
{
    /// <summary>
    /// 简化版ICommand实现
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// 执行方法
        /// </summary>
        private readonly Action<object> execute;
        /// <summary>
        /// 是否能执行方法
        /// </summary>
        private readonly Predicate<object> canExecute;

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="execute"></param>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="execute"></param>
        /// <param name="canExecute"></param>
        public RelayCommand(Action execute, Func<bool> canExecute)
            : this(s => execute(), canExecute == null ? null : new Predicate<object>(s => canExecute()))
        {
        }

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="execute"></param>
        public RelayCommand(Action execute)
            : this(s => execute(), null)
        {
        }

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="execute"></param>
        /// <param name="canExecute"></param>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Null execute is rejected here, so Execute never calls a null delegate.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// 是否能执行方法
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // A null predicate means the command can always run.
            return canExecute == null || canExecute(parameter);
        }

        /// <summary>
        /// 是否能执行方法变更事件
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // WPF asks for CanExecute again whenever CommandManager suggests a requery, not when
            // this object changes. CommandManager holds these handlers by weak reference.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// 执行方法
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
