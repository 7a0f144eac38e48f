/*
 * Task-like return types for async methods driven by the UI method builders. Each one wraps a
 * TaskCompletionSource that its builder completes, and exposes that Task for awaiting or for
 * implicit conversion.
 */
using System.Runtime.CompilerServices;

namespace Oblafen.Async.Windows;

[AsyncMethodBuilder(typeof(UiTaskMethodBuilder))]
public class UiTask
{
    /// <summary>
    /// The result type is object because the builder completes this with null when the method
    /// returns.
    /// </summary>
    internal TaskCompletionSource<object> Promise { get; } = new();

    public static implicit operator Task(UiTask task)
    {
        return task.AsTask();
    }

    public Task AsTask()
    {
        return Promise.Task;
    }

    public TaskAwaiter<object> GetAwaiter()
    {
        return Promise.Task.GetAwaiter();
    }
}

[AsyncMethodBuilder(typeof(UiTaskMethodBuilderGeneric<>))]
public class UiTask<T>
{
    internal TaskCompletionSource<T> Promise { get; } = new();

    public static implicit operator Task<T>(UiTask<T> task)
    {
        return task.AsTask();
    }

    public Task<T> AsTask()
    {
        return Promise.Task;
    }

    public TaskAwaiter<T> GetAwaiter()
    {
        return Promise.Task.GetAwaiter();
    }
}
