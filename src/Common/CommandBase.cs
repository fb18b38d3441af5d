/*
 * Wraps view-model delegates as an ICommand; CanExecuteChanged subscriptions go straight to
 * CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own.
 */
using System;
using System.Windows.Input;

namespace BLDC_CTRL1.Common
{
    /// <summary>
    /// 命令基类，执行和判断都由视图模型赋值
    /// </summary>
    public class CommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public Action<object> DoExecute { get; set; }

        public Func<object, bool> DoCanExecute { get; set; }

        public bool CanExecute(object parameter)
        {
            // A null DoCanExecute makes this false, so setting only DoExecute leaves the command
            // disabled.
            return DoCanExecute?.Invoke(parameter) == true;
        }

        public void Execute(object parameter)
        {
            DoExecute?.Invoke(parameter);
        }
    }
}
