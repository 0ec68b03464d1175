// UniTask (Cysharp.Threading.Tasks) の async メソッドビルダーのスタンドインです。状態機械の実行は AsyncTaskMethodBuilder に任せます。
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Cysharp.Threading.Tasks
{
    public struct UniTaskMethodBuilder
    {
        private AsyncTaskMethodBuilder m_Builder;

        public static UniTaskMethodBuilder Create() => default;

        public UniTask Task => new UniTask(this.m_Builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => this.m_Builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => this.m_Builder.SetStateMachine(stateMachine);

        public void SetResult() => this.m_Builder.SetResult();

        public void SetException(Exception exception) => this.m_Builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => this.m_Builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => this.m_Builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }

    public struct UniTaskMethodBuilder<T>
    {
        private AsyncTaskMethodBuilder<T> m_Builder;

        public static UniTaskMethodBuilder<T> Create() => default;

        public UniTask<T> Task => new UniTask<T>(this.m_Builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => this.m_Builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => this.m_Builder.SetStateMachine(stateMachine);

        public void SetResult(T result) => this.m_Builder.SetResult(result);

        public void SetException(Exception exception) => this.m_Builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => this.m_Builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => this.m_Builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }

    /// <summary>
    /// UniTaskVoid のビルダーです。キャンセルによる終了は握りつぶし、それ以外の例外は次のフレームの終わりにフレームループから投げます。
    /// </summary>
    public struct UniTaskVoidMethodBuilder
    {
        private AsyncTaskMethodBuilder m_Builder;

        public static UniTaskVoidMethodBuilder Create() => default;

        public UniTaskVoid Task => default;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => this.m_Builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => this.m_Builder.SetStateMachine(stateMachine);

        public void SetResult()
        {
        }

        public void SetException(Exception exception)
        {
            if (exception is not OperationCanceledException)
            {
                // Only the first uncaught exception is kept, and later ones are dropped while it
                // is held, whereas UniTask reports each one to UniTaskScheduler.
                UniTask.s_Unhandled ??= ExceptionDispatchInfo.Capture(exception);
            }
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => this.m_Builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => this.m_Builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}
