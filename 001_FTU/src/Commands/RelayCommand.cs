namespace GartaTix.Commands {
    using System;
    using System.Windows.Input;

    /// <summary>
    /// RelayCommand class for delegating the execution of UI bindings.
    /// </summary>
    public class RelayCommand : ICommand {
        /// <summary>
        /// _execute
        /// </summary>
        /// <remarks>Readonly.</remarks>
        private readonly Action<object> _execute;

        /// <summary>
        /// _canExecute
        /// </summary>
        /// <remarks>Readonly.</remarks>
        private readonly Predicate<object> _canExecute;

        /// <summary>
        /// Initializes a new instance of the 
        /// class.
        /// </summary>
        /// <param name="execute">Execute parameter.</param>
        public RelayCommand(Action<object> execute) : this(execute, null) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand" />
        /// class.
        /// </summary>
        /// <param name="execute">Execute parameter.</param>
        /// <param name="canExecute">CanExecute parameter.</param>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute) {
            // Execute calls the delegate without a null check, so a missing delegate is rejected
            // here rather than failing on the first command invocation.
            if (execute == null) {
                throw new ArgumentNullException("execute");
            }

            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Determines if the execution can be run.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <returns>True or false indicating if the close can be run.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameters) {
            // When no predicate was supplied, the command is always enabled.
            return _canExecute == null || _canExecute(parameters);
        }

        /// <summary>
        /// Hooks the CanExecuteChanged event handlers.
        /// </summary>
        public event EventHandler CanExecuteChanged {
            // Handlers go straight to CommandManager.RequerySuggested, so WPF re-evaluates
            // CanExecute when it suggests a requery; this class never raises the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Execute.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public void Execute(object parameters) {
            _execute(parameters);
        }
    }
}
