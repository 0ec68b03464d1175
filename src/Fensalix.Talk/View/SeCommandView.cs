/*
 * Plays a one-shot sound effect for a talk command without fade-in or looping. When the command
 * has a positive WaitSeconds, it raises NeedsWait until a timer of that length ends. With no
 * immediate mode, the wait applies whenever WaitSeconds is above zero.
 */
using System;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Sound;
using HeavisideCreations.Time;
using UniRx;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View.Internal
{
    internal class SeCommandView : PausableBehaviour, ISeCommandView
    {
        public bool NeedsWait { get; private set; }
        public bool CanOpenSmartPhone => false;

        private ISoundPlayer _soundPlayer;

        public void InitializeView()
        {
            NeedsWait = false;
        }

        public void PlayCommand(ISeCommand command)
        {
            // 参照を取得していない場合は取得を試みます
            if (_soundPlayer == null)
            {
                _soundPlayer = ServiceLocator.Resolve<ISoundPlayer>();
            }

            // SEを再生
            _soundPlayer.PlaySe(
                        assetId: command.SeId,
                        fadeInSeconds: 0f,
                        isLoop: false
                        );

            // ウェイトの実施が必要な場合の処理
            if (command.WaitSeconds > 0f)
            {
                NeedsWait = true;
                UniTask.Void(async token =>
                {
                    await TimerFactory.WaitWithUnityTime(command.WaitSeconds, this, token);
                    // Cancellation on destroy returns before NeedsWait is cleared.
                    if (token.IsCancellationRequested) return;

                    NeedsWait = false;
                }, CancellationTokenOnDestroy);
            }
        }
    }
}
