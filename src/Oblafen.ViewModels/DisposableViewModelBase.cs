namespace Oblafen.ViewModels
{
    /// <summary>
    /// A view model that disposes the subscriptions handed to <see cref="AddSubscription"/> when
    /// it is disposed.
    /// </summary>
    public abstract class DisposableViewModelBase : ViewModelBase, IDisposable
    {
        private readonly List<IDisposable> subscriptions = [];
        private bool disposedValue;

        protected void AddSubscription(IDisposable subscription) => subscriptions.Add(subscription);

        /// <summary>
        /// Only the first call releases the subscriptions.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    subscriptions.ForEach(subscription => subscription.Dispose());
                    subscriptions.Clear();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
