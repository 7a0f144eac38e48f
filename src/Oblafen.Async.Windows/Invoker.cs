/*
 * Runs delegates on the current WPF application's dispatcher and throws InvalidOperationException
 * when there is no application or dispatcher. The synchronous overloads call the delegate directly
 * when already on the dispatcher thread, and otherwise block in Dispatcher.Invoke until it
 * finishes. The async overloads always queue the delegate through InvokeAsync and return the
 * resulting Task.
 */
using System.Windows;
using System.Windows.Threading;

namespace Oblafen.Async.Windows;

public static class Invoker
{
    public static void Invoke(Action action)
    {
        if (Application.Current?.Dispatcher == null)
        {
            throw new InvalidOperationException("Application Dispatcher is not available.");
        }

        // CheckAccess is true on the dispatcher's own thread, so the action runs inline there
        // instead of going through Dispatcher.Invoke.
        if (Application.Current.Dispatcher.CheckAccess())
        {
            action();
        }
        else
        {
            Application.Current.Dispatcher.Invoke(action);
        }
    }

    public static T Invoke<T>(Func<T> func)
    {
        if (Application.Current?.Dispatcher == null)
        {
            throw new InvalidOperationException("Application Dispatcher is not available.");
        }

        return Application.Current.Dispatcher.CheckAccess() ? func() : Application.Current.Dispatcher.Invoke(func);
    }

    public static Task<T> InvokeAsync<T>(Func<T> func)
    {
        return Application.Current?.Dispatcher != null ?
            Application.Current.Dispatcher.InvokeAsync(func).Task :
            throw new InvalidOperationException("Application Dispatcher is not available.");
    }

    public static Task InvokeAsync(Action action)
    {
        return Application.Current?.Dispatcher != null
            ? Application.Current.Dispatcher.InvokeAsync(action).Task
            : throw new InvalidOperationException("Application Dispatcher is not available.");
    }
}
