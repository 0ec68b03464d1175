/*
 * Runs a talk message through a MessageTextView and reports through NeedsWait and
 * CanOpenSmartPhone how far it has got. Start resolves services from the service locator, makes
 * the skip input's Decided event force the text window to show, and passes this view's pause state
 * on to the text view. PlayCommand starts the text in a UniTask bound to the destroy token. When
 * the text ends, the smartphone is locked again, then an optional wait and window hide run whose
 * order depends on the skip flag. SetSkipEnabled must be called to turn skipping on; the flag
 * defaults to false.
 */
using System;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using UniRx;
using UnityEngine;
using HeavisideCreations.Message;
using HeavisideCreations.Time;
using Fensalix.Asset;
using HeavisideCreations.Sound;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View.Internal
{
    internal sealed class MessageCommandView : PausableBehaviour, IMessageCommandView
    {
        /// <summary>
        /// Glossary IDs come straight from the text view's stream with no filtering here.
        /// </summary>
        public IObservable<int> GlossaryDisplayed => m_TextView.GlossaryDisplayed;
        public bool NeedsWait { get; private set; }
        public bool CanOpenSmartPhone { get; private set; }

        [SerializeField]
        private MessageTextView m_TextView = default;
        [SerializeField]
        private MessageSkipInput m_SkipInput = default;
        [SerializeField]
        private GameObject m_SmartPhoneKeyHelpViewObject = default;

        private ISoundPlayer m_SoundPlayer;
        private IAssetCache m_AssetCache;

        /// <summary>
        /// スキップ操作が有効な場合はtrueになります。
        /// </summary>
        private bool m_isSkipEnabled;

        private void Start()
        {
            m_SoundPlayer = ServiceLocator.Resolve<ISoundPlayer>();
            m_AssetCache = ServiceLocator.Resolve<IAssetCache>();

            // メッセージスキップ入力の決定時の処理
            m_SkipInput.Decided
                .Subscribe(_ =>
                {
                    // メッセージウィンドウを強制表示させます。
                    m_TextView.ForceShow();
                })
                .AddTo(this);

            // 本View（作用先）とTextView（伝搬先）をペアリングします。
            this.Subscribe(m_TextView);
        }

        public void InitializeView()
        {
            NeedsWait = false;
            CanOpenSmartPhone = false;
        }

        public void PlayCommand(IMessageCommand command)
        {
            var messageManager = ServiceLocator.Resolve<IMessageManager>();

            var fixedDuration = -1f;

            // Both flags are set before the text starts, so the smartphone can be opened only
            // while the message text is running.
            NeedsWait = true;
            CanOpenSmartPhone = true;

            UniTask.Void(async token =>
            {
                // The skip flag is read here when the text begins; later SetSkipEnabled calls
                // affect only the hide checks below.
                await m_TextView.StartText(command.PersonIndex, messageManager.Get(command.MessageId), m_isSkipEnabled, fixedDuration, token);
                if (token.IsCancellationRequested) return;

                CanOpenSmartPhone = false;
                // With no positive wait, the window stays shown and NeedsWait is cleared right
                // after the text finishes.
                if (command.WaitSeconds > 0f)
                {
                    // スキップ有効時はウェイト前にウィンドウを隠します。
                    if (m_isSkipEnabled)
                    {
                        HideWindow();
                    }

                    await TimerFactory.WaitWithUnityTime(command.WaitSeconds, this, token);
                    if (token.IsCancellationRequested) return;

                    if (!m_isSkipEnabled)
                    {
                        HideWindow();
                    }
                }

                NeedsWait = false;
            }, CancellationTokenOnDestroy);
        }

        public void HideWindow()
        {
            m_TextView.Hide();
        }

        protected override void OnPaused()
        {
            // Voice playback is paused through the sound player after the base pause handling.
            base.OnPaused();
            m_SoundPlayer.PauseVoice();
        }

        protected override void OnResumed()
        {
            base.OnResumed();
            m_SoundPlayer.ResumeVoice();
        }

        public void SetSkipEnabled(bool isEnabled)
        {
            // One flag drives three things: the field read by PlayCommand, the skip input
            // component, and the smartphone key help object.
            m_isSkipEnabled = isEnabled;
            m_SkipInput.SetSkipEnabled(isEnabled);
            m_SmartPhoneKeyHelpViewObject.SetActive(isEnabled);
        }
    }
}
