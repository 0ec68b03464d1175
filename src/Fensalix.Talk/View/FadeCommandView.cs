/*
 * Covers the screen with an alpha-tweened fader for talk fade-out and fade-in commands, either
 * instantly or animated in a fire-and-forget UniTask tied to this object's destroy token. An
 * animated fade raises NeedsWait before it starts and clears it only after the tween and any
 * trailing wait finish. Fade-out leaves the fader active and opaque. Fade-in starts from the
 * fader's current alpha and deactivates the fader once the tween ends. Pause and resume are
 * forwarded to the fader.
 */
using System;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Time;
using HeavisideCreations.Tween;
using UnityEngine;
using Fensalix.Talk.Model;
using Fensalix.Asset;

namespace Fensalix.Talk.View.Internal
{
    internal class FadeCommandView : PausableBehaviour, IFadeCommandView
    {
        public bool NeedsWait { get; private set; }
        public bool CanOpenSmartPhone => false;

        [SerializeField]
        private AlphaTweener m_Fader = default;

        private void Awake()
        {
            // The fader starts hidden so nothing covers the scene until a fade-out runs.
            m_Fader.gameObject.SetActive(false);
        }

        public void InitializeView()
        {
            NeedsWait = false;
        }

        public void PlayFadeOutCommand(IFadeOutCommand fadeOutCommand, bool isImmediate)
        {
            // Immediate mode only snaps the fader and leaves NeedsWait unchanged, so no wait is
            // requested.
            if (isImmediate)
            {
                m_Fader.gameObject.SetActive(true);
                m_Fader.SetAlpha(1f);
                return;
            }

            NeedsWait = true;
            m_Fader.gameObject.SetActive(true);
            // Resetting alpha to 0 makes the animated fade-out start from fully transparent, even
            // if the fader was left opaque.
            m_Fader.SetAlpha(0f);
            UniTask.Void(async token =>
            {
                // フェードアウトを開始します。
                await m_Fader.StartTransition(1f, fadeOutCommand.DurationSeconds, 0f, false, token);
                // On cancellation the task returns before NeedsWait is cleared.
                if (token.IsCancellationRequested) return;

                // 余韻時間ぶん、ウェイトします。
                if (fadeOutCommand.WaitSeconds > 0f)
                {
                    await TimerFactory.WaitWithUnityTime(fadeOutCommand.WaitSeconds, this, token);
                    if (token.IsCancellationRequested) return;
                }

                NeedsWait = false;
            }, CancellationTokenOnDestroy);
        }

        public void PlayFadeInCommand(IFadeInCommand fadeInCommand, bool isImmediate)
        {
            if (isImmediate)
            {
                // 即座処理

                m_Fader.SetAlpha(0f);
                m_Fader.gameObject.SetActive(false);
                return;
            }

            NeedsWait = true;
            // Alpha is not reset here, so the tween starts from the fader's current alpha, e.g. 1
            // after an immediate fade-out.
            if (!m_Fader.gameObject.activeSelf)
            {
                m_Fader.gameObject.SetActive(true);
            }
            // フェードインを開始します。
            UniTask.Void(async token =>
            {
                await m_Fader.StartTransition(0f, fadeInCommand.DurationSeconds, 0f, false, token);
                if (token.IsCancellationRequested) return;

                // フェーダーを無効化します。
                m_Fader.gameObject.SetActive(false);

                // 余韻時間ぶん、ウェイトします。
                if (fadeInCommand.WaitSeconds > 0f)
                {
                    // The fader is already inactive here, so this wait runs with the scene
                    // visible, whereas the fade-out wait keeps the screen covered.
                    await TimerFactory.WaitWithUnityTime(fadeInCommand.WaitSeconds, this, token);
                    if (token.IsCancellationRequested) return;
                }

                NeedsWait = false;
            }, CancellationTokenOnDestroy);
        }

        protected override void OnPaused()
        {
            m_Fader.Pause();
        }

        protected override void OnResumed()
        {
            m_Fader.Resume();
        }
    }
}
