/*
 * Async method builders for UiTask and UiTask<T>. Create captures the current application's
 * dispatcher, and every await registers a continuation that resumes the state machine through
 * Dispatcher.Invoke on that dispatcher. SetResult and SetException complete the UiTask's promise,
 * which is what callers await. The two builders differ only in the result type.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace Oblafen.Async.Windows;

public class UiTaskMethodBuilder
{
    private readonly Dispatcher dispatcher;

    public UiTaskMethodBuilder(Dispatcher dispatcher)
    {
        Task = new UiTask();
        this.dispatcher = dispatcher;
    }

    public UiTask Task { get; }

    public static UiTaskMethodBuilder Create()
    {
        // Application.Current must be set when the async method starts, since its dispatcher is
        // captured here and used for every later resumption.
        return new UiTaskMethodBuilder(Application.Current.Dispatcher);
    }

    public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
        where TAwaiter : INotifyCompletion
        where TStateMachine : IAsyncStateMachine
    {
        awaiter.OnCompleted(ResumeAfterAwait(stateMachine));
    }

    public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
        where TAwaiter : ICriticalNotifyCompletion
        where TStateMachine : IAsyncStateMachine
    {
        awaiter.UnsafeOnCompleted(ResumeAfterAwait(stateMachine));
    }

    public void SetException(Exception exception)
    {
        Task.Promise.SetException(exception);
    }

    public void SetResult()
    {
        Task.Promise.SetResult(null);
    }

    /// <summary>
    /// Left empty because each continuation closure already holds the state machine it resumes.
    /// </summary>
    public void SetStateMachine(IAsyncStateMachine stateMachine)
    {
    }

    private Action ResumeAfterAwait<TStateMachine>(TStateMachine stateMachine)
        where TStateMachine : IAsyncStateMachine
    {
        // Dispatcher.Invoke blocks the thread that completed the awaited operation until MoveNext
        // has run on the dispatcher thread. When that thread is already the dispatcher thread, the
        // callback runs directly.
        return () => dispatcher.Invoke(stateMachine.MoveNext);
    }
}

public class UiTaskMethodBuilderGeneric<T>
{
    private readonly Dispatcher dispatcher;

    public UiTaskMethodBuilderGeneric(Dispatcher dispatcher)
    {
        Task = new UiTask<T>();
        this.dispatcher = dispatcher;
    }

    public UiTask<T> Task { get; }

    public static UiTaskMethodBuilderGeneric<T> Create()
    {
        return new UiTaskMethodBuilderGeneric<T>(Application.Current.Dispatcher);
    }

    public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
        where TAwaiter : INotifyCompletion
        where TStateMachine : IAsyncStateMachine
    {
        awaiter.OnCompleted(ResumeAfterAwait(stateMachine));
    }

    public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
        where TAwaiter : ICriticalNotifyCompletion
        where TStateMachine : IAsyncStateMachine
    {
        awaiter.UnsafeOnCompleted(ResumeAfterAwait(stateMachine));
    }

    public void SetException(Exception exception)
    {
        Task.Promise.SetException(exception);
    }

    public void SetResult(T result)
    {
        Task.Promise.SetResult(result);
    }

    public void SetStateMachine(IAsyncStateMachine stateMachine)
    {
    }

    private Action ResumeAfterAwait<TStateMachine>(TStateMachine stateMachine)
        where TStateMachine : IAsyncStateMachine
    {
        // Resumes the state machine the same way as the non-generic builder: MoveNext runs through
        // Dispatcher.Invoke on the captured dispatcher.
        return () => dispatcher.Invoke(stateMachine.MoveNext);
    }
}
