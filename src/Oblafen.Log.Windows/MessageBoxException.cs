namespace Oblafen.Log.Windows
{
    /// <summary>
    /// Passed as the first log argument, its message is shown to the user in a message box by
    /// <see cref="WpfQueueLogger"/>.
    /// </summary>
    public class MessageBoxException : Exception
    {
        public MessageBoxException(string message) : base(message)
        {
        }

        /// <summary>
        /// Shows the logged message followed by this exception's message; blocks until closed.
        /// </summary>
        internal void Show(Level level, string loggedMessage)
        {
            System.Windows.MessageBox.Show(loggedMessage + "\n" + Message, level.ToString(), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
    }
}
