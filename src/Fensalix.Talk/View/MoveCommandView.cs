/*
 * Moves a talk character to a position and can hold NeedsWait for a fixed time afterwards. Awake
 * reads the ICharacterCollection component from a serialized GameObject. PlayCommand looks up the
 * character by PersonIndex, applies the position built from PositionId, and starts a UniTask timer
 * bound to this object's destroy token.
 */
using System;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Time;
using UniRx;
using UnityEngine;
using Fensalix.Character;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View.Internal
{
    internal class MoveCommandView : PausableBehaviour, IMoveCommandView
    {
        public bool NeedsWait { get; private set; }
        public bool CanOpenSmartPhone => false;

        [SerializeField]
        private GameObject m_CharacterCollectionObject = default;

        private ICharacterCollection m_CharacterCollection;

        private void Awake()
        {
            m_CharacterCollection = m_CharacterCollectionObject.GetComponent<ICharacterCollection>();
        }

        public void InitializeView()
        {
            NeedsWait = false;
        }

        public void PlayCommand(IMoveCommand command, bool isImmediate)
        {
            var character = m_CharacterCollection.GetCharacterFromIndex(command.PersonIndex);
            // An unknown index gives null; then nothing moves and NeedsWait keeps its previous
            // value.
            if (character == null) return;

            character.MovePosition(CharacterPositionFactory.CreateFromPositionId(command.PositionId));

            // ウェイトの実施が必要な場合の処理
            if (!isImmediate && command.WaitSeconds > 0f)
            {
                NeedsWait = true;
                UniTask.Void(async token =>
                {
                    await TimerFactory.WaitWithUnityTime(command.WaitSeconds, this, token);
                    if (token.IsCancellationRequested) return;

                    // Cancellation on destroy returns before this line, leaving NeedsWait raised.
                    NeedsWait = false;
                }, CancellationTokenOnDestroy);
            }
        }
    }
}
