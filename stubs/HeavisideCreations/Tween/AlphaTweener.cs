// Heaviside Creations のフレームワーク (HeavisideCreations.Tween.AlphaTweener) のスタンドインです。描画はせず、アルファ値を持ちます。
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace HeavisideCreations.Tween
{
    /// <summary>
    /// アルファ値を時間をかけて変化させるコンポーネントです。
    /// </summary>
    public sealed class AlphaTweener : MonoBehaviour
    {
        private bool m_isPausing;

        public float Alpha { get; private set; }

        public void SetAlpha(float alpha)
        {
            this.Alpha = alpha;
        }

        /// <summary>
        /// 遅延の後、アルファ値を指定秒数かけて目標値へ変化させます。一時停止中は止まります。
        /// </summary>
        /// <param name="isIgnoreTimeScale">呼び出し側はいつも false を渡します。このスタンドインはこの値を使いません。</param>
        public UniTask StartTransition(float alpha, float durationSeconds, float delaySeconds, bool isIgnoreTimeScale, CancellationToken cancellationToken)
        {
            return Transition.Start(this.Alpha, alpha, durationSeconds, delaySeconds, () => this.m_isPausing, value => this.Alpha = value, cancellationToken);
        }

        public void Pause()
        {
            this.m_isPausing = true;
        }

        public void Resume()
        {
            this.m_isPausing = false;
        }
    }
}
