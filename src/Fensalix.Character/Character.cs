/*
 * Defines the stage character contract and a pausable component that exposes a serialized animator
 * and its current position.
 */
using Cysharp.Threading.Tasks;
using HeavisideCreations.Time;
using UnityEngine;

namespace Fensalix.Character
{
    /// <summary>
    /// 会話の舞台のキャラクターを表すインターフェースです。
    /// </summary>
    public interface ICharacter
    {
        /// <summary>
        /// キャラクターのAnimator
        /// </summary>
        Animator Animator { get; }

        /// <summary>
        /// 遅延の後、移動時間をかけて位置へ移動します。
        /// </summary>
        /// <param name="position">移動先の位置</param>
        /// <param name="durationSeconds">移動時間(秒)</param>
        /// <param name="delaySeconds">移動を始めるまでの遅延(秒)</param>
        UniTask MovePosition(CharacterPosition position, float durationSeconds = 0.0f, float delaySeconds = 0.0f);
    }

    /// <summary>
    /// 会話の舞台のキャラクターのコンポーネント。
    /// </summary>
    internal class Character : PausableBehaviour, ICharacter
    {
        [SerializeField]
        private Animator m_Animator;

        /// <inheritdoc/>
        public Animator Animator => this.m_Animator;

        /// <summary>
        /// 今の位置
        /// </summary>
        public CharacterPosition Position { get; private set; }

        /// <inheritdoc/>
        public async UniTask MovePosition(CharacterPosition position, float durationSeconds = 0.0f, float delaySeconds = 0.0f)
        {
            // Movement is not animated. The method waits delay plus duration on a timer bound to
            // this component and its destroy token, then sets Position in one step. For example, a
            // delay of 0.2 and a duration of 0.3 update Position after 0.5 s.
            await TimerFactory.WaitWithUnityTime(delaySeconds + durationSeconds, this, this.CancellationTokenOnDestroy);
            this.Position = position;
        }
    }
}
