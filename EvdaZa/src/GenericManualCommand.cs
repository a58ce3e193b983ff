using System;
using System.Windows.Input;

namespace EvdaZa
{
    /// <summary>Generic command that uses delegates to execute code.</summary>
    public sealed class GenericManualCommand : ICommand
    {
        /// <summary>Method to determine if this command can be executed or not.</summary>
        public Func<object, bool> CanExecuteCallback { get; set; }

        /// <summary>Execute method swallowing exceptions that may be raised.</summary>
        public Action<object> ExecuteCallback { get; set; }

        /// <summary>Will test if we can execute this command.</summary>
        /// <param name="parameter">The command parameter.</param>
        /// <returns>True if command can be executed, false otherwise.</returns>
        public bool CanExecute(object parameter)
        {
            return (CanExecuteCallback == null || CanExecuteCallback.Invoke(parameter));
        }

        /// <summary>Denote that can execute state has changed.</summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>Execute the command.</summary>
        /// <param name="parameter">The command parameter.</param>
        public void Execute(object parameter)
        {
            if (ExecuteCallback != null)
                ExecuteCallback.Invoke(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
                handler.Invoke(this, EventArgs.Empty);
        }
    }
}
