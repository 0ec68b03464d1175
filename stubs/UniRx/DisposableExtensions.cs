// UniRx の AddTo のスタンドインです。System.Reactive にない分だけを持ちます。
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        /// <summary>
        /// コレクションに加え、その破棄とともに破棄されるようにします。
        /// </summary>
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        /// <summary>
        /// コンポーネントの GameObject が破棄された時に破棄されるようにします。
        /// </summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            // UniRx disposes at once on a null component; this stub doesn't check.
            component.gameObject.DestroyCancellationToken.Register(disposable.Dispose);
            return disposable;
        }
    }
}
