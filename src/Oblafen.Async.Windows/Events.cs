/*
 * Helpers for WPF dispatcher code: one detaches and stops a timer and clears the caller's
 * reference, and the other waits on a handle while the dispatcher keeps processing messages.
 */
using System.Threading;
using System.Windows.Threading;

namespace Oblafen.Async.Windows;

public static class Events
{
    public static void UnsubscribeTimer(ref DispatcherTimer dispatcherTimer, EventHandler eventHandler)
    {
        if (dispatcherTimer != null)
        {
            dispatcherTimer.Tick -= eventHandler;
            dispatcherTimer.Stop();
            dispatcherTimer = null;
        }
    }

    public static bool WaitForEvent(EventWaitHandle eventHandle, TimeSpan timeout)
    {
        var didWait = false;
        var frame = new DispatcherFrame();

        new Thread(() =>
        {
            didWait = eventHandle.WaitOne(timeout);
            frame.Continue = false;
        }).Start();

        // PushFrame runs a nested message loop until the worker thread sets Continue to false, so
        // the UI stays responsive during the wait.
        Dispatcher.PushFrame(frame);

        return didWait;
    }
}
