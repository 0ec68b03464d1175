// Heaviside Creations のフレームワーク (HeavisideCreations.StateMachine.PausableStateBase) のスタンドインです。
using HeavisideCreations.Time;
using Reactive.Bindings;

namespace HeavisideCreations.StateMachine
{
    /// <summary>
    /// 一時停止中は更新されないステートの基底クラスです。
    /// </summary>
    public class PausableStateBase : IState, IPausable
    {
        private readonly ReactiveProperty<bool> m_IsPausing = new(initialValue: false);

        public bool IsFinished { get; protected set; }

        public IReadOnlyReactiveProperty<bool> IsPausing => this.m_IsPausing;

        public void Pause()
        {
            this.m_IsPausing.Value = true;
        }

        public void Resume()
        {
            this.m_IsPausing.Value = false;
        }

        public void Update(float deltaSeconds)
        {
            if (!this.m_IsPausing.Value)
            {
                this.UpdateImpl(deltaSeconds);
            }
        }

        protected virtual void UpdateImpl(float deltaSeconds)
        {
        }
    }
}
