using System.Windows.Input;

namespace Oblafen.ViewModels
{
    /// <summary>
    /// Builds a <see cref="RelayCommand"/> on first use of the returned value.
    /// </summary>
    public static class LazyCommandFactory
    {
        /// <summary>
        /// The overloads without a parameter wrap the action, so the command parameter is
        /// discarded.
        /// </summary>
        public static Lazy<ICommand> Create(Action execute) => Create(_ => execute(), null);

        public static Lazy<ICommand> Create(Action execute, Predicate<object?> canExecute) => Create(_ => execute(), canExecute);

        public static Lazy<ICommand> Create(Action<object?> execute) => Create(execute, null);

        public static Lazy<ICommand> Create(Action<object?> execute, Predicate<object?>? canExecute)
        {
            // Lazy's default mode is thread-safe, so only one RelayCommand is built per returned
            // value.
            return new Lazy<ICommand>(() => new RelayCommand(execute, canExecute));
        }
    }
}
