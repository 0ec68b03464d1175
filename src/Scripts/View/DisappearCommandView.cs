/*
 * Removes a character for a disappear command and can then hold the talk for a timed wait. The
 * character collection comes from InitializeView rather than from the scene, so InitializeView
 * must run first. Removal happens at once; only the wait is asynchronous, tied to the component's
 * destroy token.
 */
using Fensalix.Character;
using Fensalix.Talk.Model;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Time;
using UniRx;
using UnityEngine;

namespace Fensalix.Talk.View.Internal
{
    /// <summary>
    /// 退場コマンドを再生するビューコンポーネント。
    /// </summary>
    internal interface IDisappearCommandView : ITalkCommandView, View.IDisappearCommandView
    {
        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="characterCollection">キャラクターコレクション</param>
        void InitializeView(IControllableCharacterCollection characterCollection);

        /// <summary>
        /// 退場コマンドを再生します。
        /// </summary>
        /// <param name="command">退場コマンド</param>
        /// <param name="isImmediate">即時に反映する場合は<c>true</c></param>
        void PlayCommand(IDisappearCommand command, bool isImmediate);
    }

    /// <summary>
    /// 退場コマンドを再生するビューコンポーネント。
    /// </summary>
    internal class DisappearCommandView : PausableBehaviour, IDisappearCommandView
    {
        private IControllableCharacterCollection m_CharacterCollection;

        /// <inheritdoc/>
        public bool NeedsWait { get; private set; }

        /// <inheritdoc/>
        public bool CanOpenSmartPhone => false;

        /// <inheritdoc/>
        public void InitializeView(IControllableCharacterCollection characterCollection)
        {
            this.NeedsWait = false;
            this.m_CharacterCollection = characterCollection;
        }

        /// <inheritdoc/>
        public void PlayCommand(IDisappearCommand command, bool isImmediate)
        {
            // Removal comes before the wait check, so it happens for immediate playback too.
            this.m_CharacterCollection.RemoveCharacter(command.PersonIndex);

            // NeedsWait is raised only here. For immediate playback or a WaitSeconds of zero or
            // less it keeps its current value, which is false after InitializeView.
            if (!isImmediate && command.WaitSeconds > 0.0f)
            {
                this.NeedsWait = true;
                UniTask.Void(async (token) =>
                {
                    await TimerFactory.WaitWithUnityTime(command.WaitSeconds, this, token);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Not reached when the token is cancelled, so destruction during the wait
                    // leaves NeedsWait true.
                    this.NeedsWait = false;
                }, this.CancellationTokenOnDestroy);
            }
        }
    }
}
