/*
 * Starts background music for a talk command, fading it in over one second unless the command is
 * immediate, and keeps NeedsWait true until the command's wait seconds pass. Pausing has no effect
 * here: Pause and Resume do nothing, and IsPausing always reads false.
 */
using System.Threading;
using Fensalix.Talk.Model;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Sound;
using HeavisideCreations.Time;
using UniRx;

namespace Fensalix.Talk.View
{
    internal sealed class PlayBgmCommandView : IPlayBgmCommandView
    {
        private const float                  c_FadeDuration = 1f;
        private       ISoundPlayer           _soundPlayer;
        private       CancellationDisposable m_CancellationDisposable = new();
        public        bool                   NeedsWait { get; private set; }

        public bool CanOpenSmartPhone => false;

        public IReadOnlyReactiveProperty<bool> IsPausing => new ReactiveProperty<bool>(initialValue: false);

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public PlayBgmCommandView()
        {
            // Resolved once in the constructor, so the sound service must already be registered
            // when the factory creates this view.
            _soundPlayer = ServiceLocator.Resolve<ISoundPlayer>();
        }

        public void Dispose()
        {
            m_CancellationDisposable.Dispose();
        }

        public void InitializeView()
        {
            NeedsWait = false;
        }

        /// <summary>
        /// The immediate path starts the track with no fade and leaves NeedsWait as it is.
        /// </summary>
        public void PlayCommand(IPlayBgmCommand command, bool isImmediate)
        {
            if (isImmediate)
            {
                _soundPlayer.PlayBgm(command.BgmAddress, fadeDurationSeconds: 0);
                return;
            }

            PlayBgm(command, m_CancellationDisposable.Token).Forget();
            return;

            async UniTaskVoid PlayBgm(IPlayBgmCommand command, CancellationToken ct)
            {
                NeedsWait = true;

                _soundPlayer.PlayBgm(command.BgmAddress, fadeDurationSeconds: c_FadeDuration);

                // PlayBgm is not awaited, so the wait starts as soon as playback is requested and
                // overlaps the fade.
                await TimerFactory.WaitWithUnityTime(command.WaitSeconds, this, ct);
                if (ct.IsCancellationRequested)
                {
                    return;
                }

                NeedsWait = false;
            }
        }
    }
}
