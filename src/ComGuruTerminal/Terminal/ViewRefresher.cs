/*
 * Merges refresh requests for a collection view into at most one queued dispatcher operation:
 * Request calls made while one is pending are dropped, and the queued call refreshes whatever view
 * getView returns when it runs, doing nothing once the dispatcher is shutting down.
 */
using System.ComponentModel;
using System.Windows.Threading;

namespace ComGuruTerminal.Terminal;

public sealed class ViewRefresher(Dispatcher dispatcher, Func<ICollectionView?> getView) {
    private bool _pending;

    public void Request() {
        if (dispatcher.HasShutdownStarted || dispatcher.HasShutdownFinished) {
            return;
        }

        if (_pending) {
            return;
        }

        _pending = true;
        dispatcher.InvokeAsync(callback:   () => {
            // Cleared before refreshing, so a Request made during or after this refresh queues a
            // new one.
            _pending = false;

            if (dispatcher.HasShutdownStarted || dispatcher.HasShutdownFinished) {
                return;
            }

            // A null view means there is nothing to refresh.
            getView()
               ?.Refresh();
        }, priority: DispatcherPriority.Normal);
    }
}
