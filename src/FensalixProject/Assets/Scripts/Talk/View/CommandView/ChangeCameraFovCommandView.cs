/*
 * Changes the shared camera's field of view for a talk command, either at once or over the
 * command's transition time followed by its wait seconds. Once a command has run, it also passes
 * pause and resume on to the camera. NeedsWait is true only during the animated path.
 */
using System.Threading;
using Fensalix.Talk.Model;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Graphics.Camera;
using HeavisideCreations.Time;
using UniRx;

namespace Fensalix.Talk.View
{
    internal sealed class ChangeCameraFovCommandView : IChangeCameraFovCommandView
    {
        private readonly ReactiveProperty<bool>       m_isPausing              = new();
        private readonly CancellationDisposable       m_CancellationDisposable = new();
        /// <summary>
        /// Set by the first PlayCommand and never cleared; until then, Pause and Resume only toggle
        /// the flag and leave the camera alone.
        /// </summary>
        private          bool                         m_isPlayed;
        public           bool                         NeedsWait        { get; private set; }
        public           bool                         CanOpenSmartPhone => false;
        public           IReadOnlyReactiveProperty<bool> IsPausing      => m_isPausing;

        public void Pause()
        {
            // Repeated Pause calls change nothing; only the first call after a resume reaches the
            // camera.
            if (!m_isPausing.Value)
            {
                m_isPausing.Value = true;
                if (m_isPlayed)
                {
                    ServiceLocator.Resolve<ICamera>().Pause();
                }
            }
        }

        public void Resume()
        {
            if (m_isPausing.Value)
            {
                m_isPausing.Value = false;
                if (m_isPlayed)
                {
                    ServiceLocator.Resolve<ICamera>()?.Resume();
                }
            }
        }

        public void Dispose()
        {
            m_isPausing.Dispose();
            m_CancellationDisposable.Dispose();
        }

        public void InitializeView()
        {
            NeedsWait = false;
        }

        /// <summary>
        /// With isImmediate, the FOV is set without a transition and NeedsWait is left untouched.
        /// </summary>
        public void PlayCommand(IChangeCameraFovCommand command, bool isImmediate)
        {
            m_isPlayed = true;
            var camera = ServiceLocator.Resolve<ICamera>();

            if (isImmediate)
            {
                camera.ChangeFov(command.TargetFov);
                return;
            }

            ChangeFov(command, camera, m_CancellationDisposable.Token).Forget();
            return;

            // NeedsWait becomes false only after both the transition and the wait finish without
            // cancellation; Dispose cancels the token.
            async UniTaskVoid ChangeFov(IChangeCameraFovCommand command, ICamera camera, CancellationToken ct)
            {
                NeedsWait = true;
                await camera.ChangeFov(command.TargetFov, transitionDuration: command.TransitionDuration, ct: m_CancellationDisposable.Token);
                if (ct.IsCancellationRequested)
                {
                    return;
                }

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
