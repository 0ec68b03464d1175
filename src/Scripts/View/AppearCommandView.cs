/*
 * Puts a character on stage for an appear command. The character collection found on a serialized
 * object pops a character for the command's person index and moves it to the chair position built
 * from the command's chair index. The talk can then be held for the command's wait. NeedsWait is
 * the only signal to the caller: it is raised on play and lowered only when the async work
 * completes, so a cancelled run leaves it raised.
 */
using Fensalix.Character;
using Fensalix.Talk.Model;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Time;
using System;
using UniRx;
using UnityEngine;

namespace Fensalix.Talk.View.Internal
{
    /// <summary>
    /// 登場コマンドを再生するビューコンポーネント。
    /// </summary>
    internal interface IAppearCommandView : ITalkCommandView, View.IAppearCommandView
    {
        /// <summary>
        /// 初期化を行います。
        /// </summary>
        void InitializeView();

        /// <summary>
        /// 登場コマンドを再生します。
        /// </summary>
        /// <param name="command">登場コマンド</param>
        /// <param name="isImmediate">即時に反映する場合は<c>true</c></param>
        void PlayCommand(IAppearCommand command, bool isImmediate);
    }

    /// <summary>
    /// 登場コマンドを再生するビューコンポーネント。
    /// </summary>
    internal class AppearCommandView : PausableBehaviour, IAppearCommandView
    {
        [SerializeField]
        private GameObject m_CharacterCollectionObject;

        private IControllableCharacterCollection m_CharacterCollection;

        /// <inheritdoc/>
        public bool NeedsWait { get; private set; }

        /// <inheritdoc/>
        public bool CanOpenSmartPhone => false;

        private void Awake()
        {
            // Resolved once in Awake, so PlayCommand relies on Awake having run and on the object
            // carrying an IControllableCharacterCollection.
            this.m_CharacterCollection = this.m_CharacterCollectionObject.GetComponent<IControllableCharacterCollection>();
        }


        public void InitializeView()
        {
            this.NeedsWait = false;
        }

        public void PlayCommand(IAppearCommand command, bool isImmediate)
        {
            this.NeedsWait = true;
            // A fire-and-forget task bound to the component's destroy token. Even with isImmediate
            // the pop and move are still awaited, so NeedsWait stays true until they finish.
            UniTask.Void(async (token) =>
            {
                await (await this.m_CharacterCollection.PopCharacterAsync(new CharacterMaster()
                        {
                            PersonIndex = command.PersonIndex,
                        }))
                    .MovePosition(CharacterPositionFactory.CreateChairPosition(command.ChairIndex), 0.0f, 0.0f);
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // The extra wait is skipped for immediate playback or for a WaitSeconds of zero or
                // less; a WaitSeconds of 1.5 waits 1.5 seconds of Unity time.
                if (!isImmediate && command.WaitSeconds > 0.0f)
                {
                    await TimerFactory.WaitWithUnityTime(command.WaitSeconds, this, token);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                this.NeedsWait = false;
            }, this.CancellationTokenOnDestroy);
        }

        /// <summary>
        /// A minimal master passed to PopCharacterAsync that carries only the person index taken
        /// from the command.
        /// </summary>
        private class CharacterMaster : ICharacterMaster
        {
            public int PersonIndex { get; set; }
        }
    }
}
