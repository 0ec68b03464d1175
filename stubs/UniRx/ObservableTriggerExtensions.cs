// UniRx.Triggers の UpdateAsObservable のスタンドインです。
using System;
using System.Reactive;
using UnityEngine;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        /// <summary>
        /// コンポーネントの GameObject が更新されるフレームごとに発行されます。
        /// </summary>
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            return component.gameObject.Updated;
        }
    }
}
