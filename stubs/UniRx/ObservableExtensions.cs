// UniRx の First() (await できる形) のスタンドインです。
using System;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;

namespace UniRx
{
    public static class ObservableExtensions
    {
        /// <summary>
        /// 最初に発行された値で完了する非同期処理を返します。
        /// </summary>
        public static UniTask<T> First<T>(this IObservable<T> source)
        {
            var completion = new TaskCompletionSource<T>();
            IDisposable subscription = null;
            // Completion or an error with no value leaves this task pending, whereas UniRx's First
            // ends in an error.
            subscription = source.Subscribe(value =>
            {
                subscription?.Dispose();
                completion.TrySetResult(value);
            });
            return new UniTask<T>(completion.Task);
        }
    }
}
