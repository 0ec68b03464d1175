// Heaviside Creations のフレームワーク (HeavisideCreations.Time.PausableBehaviour) のスタンドインです。
using System;
using System.Threading;
using Reactive.Bindings;

namespace HeavisideCreations.Time
{
    /// <summary>
    /// 一時停止できるコンポーネントの基底クラスです。
    /// </summary>
    public class PausableBehaviour : MonoBehaviourEx, IPausable
    {
        private readonly ReactiveProperty<bool> m_IsPausing = new(initialValue: false);

        public IReadOnlyReactiveProperty<bool> IsPausing => this.m_IsPausing;

        /// <summary>
        /// GameObject の破棄でキャンセルされるトークンです。
        /// </summary>
        public CancellationToken CancellationTokenOnDestroy => this.gameObject.DestroyCancellationToken;

        public void Pause()
        {
            if (!this.m_IsPausing.Value)
            {
                this.m_IsPausing.Value = true;
                this.OnPaused();
            }
        }

        public void Resume()
        {
            if (this.m_IsPausing.Value)
            {
                this.m_IsPausing.Value = false;
                this.OnResumed();
            }
        }

        protected virtual void OnPaused()
        {
        }

        protected virtual void OnResumed()
        {
        }

        /// <summary>
        /// 破棄されるまで、このオブジェクトの一時停止と再開を相手にも伝えます。
        /// </summary>
        public IDisposable Subscribe(IPausable pausable)
        {
            return this.m_IsPausing.Subscribe(isPausing =>
            {
                if (isPausing)
                {
                    pausable.Pause();
                }
                else
                {
                    pausable.Resume();
                }
            });
        }
    }
}
