// Heaviside Creations のフレームワーク (HeavisideCreations.StateMachine.StateMachineBase) のスタンドインです。
using System.Collections.Generic;
using System.Reactive.Disposables;

namespace HeavisideCreations.StateMachine
{
    /// <summary>
    /// ステートを順に実行するステートマシンの基底クラスです。
    /// ステートは最初の Update で列挙を始め、今のステートが終わると次を取り出し、列挙が尽きると終了します。
    /// </summary>
    public abstract class StateMachineBase
    {
        private IEnumerator<IState> m_States;
        private IState m_Current;

        public bool IsFinished { get; private set; }

        public CompositeDisposable Disposables { get; } = new();

        protected abstract IEnumerable<IState> GetStateEnumerable();

        public void Update(float deltaSeconds)
        {
            this.m_States ??= this.GetStateEnumerable().GetEnumerator();
            while (this.m_Current == null || this.m_Current.IsFinished)
            {
                if (!this.m_States.MoveNext())
                {
                    this.IsFinished = true;
                    return;
                }

                this.m_Current = this.m_States.Current;
            }

            this.m_Current.Update(deltaSeconds);
        }
    }
}
