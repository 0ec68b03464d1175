// Heaviside Creations のフレームワークの補間処理のスタンドインです。AlphaTweener とカメラのスタンドインが使います。
using System;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace HeavisideCreations.Tween
{
    internal static class Transition
    {
        /// <summary>
        /// 遅延の後、値を指定秒数かけて線形に変化させます。一時停止中はフレームの時間を数えません。
        /// </summary>
        public static UniTask Start(float from, float to, float durationSeconds, float delaySeconds, Func<bool> isPausing, Action<float> apply, CancellationToken cancellationToken)
        {
            var elapsed = -(double)delaySeconds;
            return UniTask.WaitUntil(() =>
            {
                elapsed += isPausing() ? 0.0f : UnityEngine.Time.deltaTime;
                var t = durationSeconds <= 0.0f ? 1.0 : Math.Clamp(elapsed / durationSeconds, 0.0, 1.0);
                apply((float)(from + (to - from) * t));
                return t >= 1.0;
            }, cancellationToken);
        }
    }
}
