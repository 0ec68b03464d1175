/*
 * Runs a text presentation as a sequence of states. First comes a PlayTextState for the given
 * lines, time scale and line views. When skip is enabled, a WaitNextState follows and lasts until
 * a button press. The machine accepts TriggerButton itself and forwards it to whichever state was
 * yielded last. It also relays the text state's glossary events through its own GlossaryDisplayed
 * stream.
 */
using HeavisideCreations.Graphics;
using HeavisideCreations.StateMachine;
using System;
using System.Collections.Generic;
using UniRx;

namespace Fensalix.Talk.View
{
    /// <summary>
    /// テキストを再生するステートマシン。
    /// </summary>
    internal sealed class PlayTextStateMachine
        : StateMachineBase, PlayTextStateMachine.ITriggerableState
    {
        /// <summary>
        /// ボタン押下で状態を進められるステートのインターフェース。
        /// </summary>
        public interface ITriggerableState
        {
            /// <summary>
            /// ボタンが押されたときに呼びます。
            /// </summary>
            void TriggerButton();
        }

        /// <summary>
        /// ボタン押下を待つステート。
        /// </summary>
        internal class WaitNextState
            : PausableStateBase, PlayTextStateMachine.ITriggerableState
        {
            /// <summary>
            /// ボタンが押されたときに呼びます。
            /// </summary>
            public void TriggerButton()
            {
                this.IsFinished = true;
            }
        }

        private readonly IReadOnlyList<string> m_TextLines;

        private readonly float m_TimeScale;

        private readonly IReadOnlyList<ITextView> m_LineTextViews;

        private readonly bool m_isSkipEnabled;

        public IObservable<int> GlossaryDisplayed => this.m_GlossaryDisplayed;

        private Subject<int> m_GlossaryDisplayed = new Subject<int>();

        /// <summary>
        /// Updated as each state is yielded, and null until enumeration reaches the first state.
        /// </summary>
        private ITriggerableState m_Current;

        public PlayTextStateMachine(
            IReadOnlyList<string> textLines,
            float timeScale,
            IReadOnlyList<ITextView> lineTextViews,
            bool isSkipEnabled)
        {
            this.m_TextLines = textLines;
            this.m_TimeScale = timeScale;
            this.m_LineTextViews = lineTextViews;
            this.m_isSkipEnabled = isSkipEnabled;
        }

        /// <summary>
        /// ステートを列挙します。
        /// </summary>
        /// <returns>列挙子</returns>
        protected override IEnumerable<IState> GetStateEnumerable()
        {
            {
                // Created lazily, when the base enumerates this far, not in the constructor.
                var current = new PlayTextState(this.m_TextLines, this.m_TimeScale, this.m_LineTextViews);
                // Glossary indices from the text state are pushed into this machine's subject. The
                // subscription is disposed with the machine's Disposables.
                current.GlossaryDisplayed
                    .Subscribe(this.m_GlossaryDisplayed)
                    .AddTo(this.Disposables);
                this.m_Current = current;
                yield return current;
            }

            // Without skip the sequence ends after the text state, and no button wait follows.
            if (this.m_isSkipEnabled)
            {
                var state = new WaitNextState();
                this.m_Current = state;
                yield return state;
            }
        }

        /// <summary>
        /// ボタンが押されたときに呼びます。
        /// </summary>
        public void TriggerButton()
        {
            // The null check makes a press before the first state a no-op.
            this.m_Current?.TriggerButton();
        }
    }
}
