// UniTask (Cysharp.Threading.Tasks) のスタンドインです。System.Threading.Tasks の上に、呼び出し側が使うメンバーだけを持ちます。
// 継続は待機先を完了させたスレッドでそのまま実行され、SynchronizationContext を捕捉しません。
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// 待機可能な非同期処理です。
    /// </summary>
    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private static readonly List<(Func<bool> IsDone, CancellationToken Token, TaskCompletionSource Source)> s_Waiters = new();

        /// <summary>
        /// UniTaskVoid が投げた、まだ投げ直していない例外です。
        /// </summary>
        internal static ExceptionDispatchInfo s_Unhandled;

        private readonly Task m_Task;

        internal UniTask(Task task)
        {
            this.m_Task = task;
        }

        /// <summary>
        /// 完了済みの非同期処理です。
        /// </summary>
        public static UniTask CompletedTask => default;

        public Awaiter GetAwaiter()
        {
            return new Awaiter(this.m_Task ?? Task.CompletedTask);
        }

        /// <summary>
        /// 値を持つ完了済みの非同期処理を返します。
        /// </summary>
        public static UniTask<T> FromResult<T>(T value)
        {
            return new UniTask<T>(Task.FromResult(value));
        }

        /// <summary>
        /// 非同期処理を開始し、その完了を待ちません。
        /// </summary>
        public static void Void(Func<CancellationToken, UniTaskVoid> asyncAction, CancellationToken cancellationToken)
        {
            asyncAction(cancellationToken).Forget();
        }

        /// <summary>
        /// 毎フレームの更新後に条件を調べ、満たされるかキャンセルされた時点で完了します。
        /// </summary>
        public static UniTask WaitUntil(Func<bool> predicate, CancellationToken cancellationToken = default)
        {
            var source = new TaskCompletionSource();
            s_Waiters.Add((predicate, cancellationToken, source));
            return new UniTask(source.Task);
        }

        /// <summary>
        /// フレームごとに待機中の条件を調べ、UniTaskVoid が投げた例外があれば投げ直します。(エンジンのフレームループから呼ばれます)
        /// </summary>
        internal static void Tick()
        {
            foreach (var waiter in s_Waiters.ToArray())
            {
                // A cancelled token completes the wait successfully here, whereas UniTask's
                // WaitUntil ends with an OperationCanceledException.
                if (waiter.Token.IsCancellationRequested || waiter.IsDone())
                {
                    s_Waiters.Remove(waiter);
                    waiter.Source.TrySetResult();
                }
            }

            // Exceptions left in s_Unhandled are rethrown to Tick's caller. UniTask instead passes
            // UniTaskVoid exceptions to UniTaskScheduler's unobserved-exception handler, which
            // logs them by default.
            var unhandled = s_Unhandled;
            s_Unhandled = null;
            unhandled?.Throw();
        }

        internal static void Clear()
        {
            s_Waiters.Clear();
            s_Unhandled = null;
        }
    }

    /// <summary>
    /// 値を返す待機可能な非同期処理です。
    /// </summary>
    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        private readonly Task<T> m_Task;

        internal UniTask(Task<T> task)
        {
            this.m_Task = task;
        }

        public Awaiter<T> GetAwaiter()
        {
            // A default UniTask<T> has no task and fails when awaited here, while UniTask treats
            // it as completed with default(T).
            return new Awaiter<T>(this.m_Task);
        }
    }

    /// <summary>
    /// 待機先の完了した同じスレッドで、SynchronizationContext にかかわらず継続をそのまま実行するアウェイターです。
    /// </summary>
    public readonly struct Awaiter : ICriticalNotifyCompletion
    {
        private readonly Task m_Task;

        internal Awaiter(Task task)
        {
            this.m_Task = task;
        }

        public bool IsCompleted => this.m_Task.IsCompleted;

        public void GetResult() => this.m_Task.GetAwaiter().GetResult();

        public void OnCompleted(Action continuation) => this.UnsafeOnCompleted(continuation);

        public void UnsafeOnCompleted(Action continuation)
        {
            this.m_Task.ContinueWith(_ => continuation(), CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }
    }

    public readonly struct Awaiter<T> : ICriticalNotifyCompletion
    {
        private readonly Task<T> m_Task;

        internal Awaiter(Task<T> task)
        {
            this.m_Task = task;
        }

        public bool IsCompleted => this.m_Task.IsCompleted;

        public T GetResult() => this.m_Task.GetAwaiter().GetResult();

        public void OnCompleted(Action continuation) => new Awaiter(this.m_Task).UnsafeOnCompleted(continuation);

        public void UnsafeOnCompleted(Action continuation) => new Awaiter(this.m_Task).UnsafeOnCompleted(continuation);
    }

    /// <summary>
    /// 完了を待たない非同期処理です。
    /// </summary>
    [AsyncMethodBuilder(typeof(UniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        public void Forget()
        {
        }
    }

    /// <summary>
    /// 外部から完了させる非同期処理です。
    /// </summary>
    public sealed class UniTaskCompletionSource
    {
        private readonly TaskCompletionSource m_Source = new();

        public UniTask Task => new UniTask(this.m_Source.Task);

        public bool TrySetResult()
        {
            return this.m_Source.TrySetResult();
        }
    }
}
