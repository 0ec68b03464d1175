// Heaviside Creations のフレームワーク (HeavisideCreations.Time.TimerFactory) のスタンドインです。
using System.Threading;
using Cysharp.Threading.Tasks;

namespace HeavisideCreations.Time
{
    public static class TimerFactory
    {
        /// <summary>
        /// 一時停止していないフレームの時間 (Time.deltaTime) だけを数え、指定秒数が経つと完了します。キャンセルでも終わります。
        /// </summary>
        public static UniTask WaitWithUnityTime(float seconds, IPausable pausable, CancellationToken cancellationToken)
        {
            if (seconds <= 0.0f)
            {
                return UniTask.CompletedTask;
            }

            var elapsed = 0.0;
            return UniTask.WaitUntil(() =>
            {
                elapsed += pausable.IsPausing.Value ? 0.0f : UnityEngine.Time.deltaTime;
                return elapsed >= seconds;
            }, cancellationToken);
        }
    }
}
