/*
 * Shows an image prefab loaded by address and drives its open and close animations for three talk
 * commands. A show command opens the image, waits for the proceed key, closes it and then waits
 * the command's seconds. A start command only opens and waits, and a finish command only closes
 * and waits. NeedsWait turns true when a sequence begins and goes back to false only after its
 * final wait. The loaded instance, its view component and one cancellation token are shared by all
 * three flows, and Dispose cancels that token and releases the instance.
 */
using System;
using System.Threading;
using Fensalix.Talk.Model;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Graphics;
using HeavisideCreations.Input;
using HeavisideCreations.Time;
using HeavisideCreations.UI.KeyHelp;
using UniRx;

namespace Fensalix.Talk.View
{
    internal sealed class BackgroundImageView : IBackgroundImageView
    {
        /// <summary>
        /// Component taken from the loaded prefab; while it is non-null, show and start commands
        /// return early, and a finish command may run.
        /// </summary>
        private SmartPhoneImageView m_SmartPhoneImageView;
        /// <summary>
        /// Holds the instantiated prefab handle; clearing it after the Finish animation releases
        /// the instance.
        /// </summary>
        private readonly CompositeDisposable m_SmartPhoneImageDisposables = new();
        /// <summary>
        /// Has no replay, so WaitKeyInput only sees a trigger that ProcessInput pushes after
        /// WaitKeyInput has subscribed through First.
        /// </summary>
        private readonly Subject<Unit> m_Input = new();
        private readonly CompositeDisposable m_Disposables = new();
        /// <summary>
        /// Single token shared by every async flow; disposing it in Dispose cancels whatever open,
        /// wait or close step is running.
        /// </summary>
        private readonly CancellationDisposable m_CancellationDisposable = new();

        public bool NeedsWait { get; private set; }
        public bool CanOpenSmartPhone => false;
        /// <summary>
        /// Each read builds a new property holding false, so this view never reports pausing.
        /// </summary>
        public IReadOnlyReactiveProperty<bool> IsPausing => new ReactiveProperty<bool>(initialValue: false);

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public void Dispose()
        {
            m_SmartPhoneImageDisposables.Dispose();
            m_Disposables.Dispose();
            m_CancellationDisposable.Dispose();
        }

        public void InitializeView()
        {
            NeedsWait = false;
        }

        public void PlayCommand(IShowImageCommand command)
        {
            // Only one image is handled at a time: while a view reference exists, this command is
            // ignored, not queued.
            if (m_SmartPhoneImageView != null)
            {
                return;
            }

            OpenSmartPhone().Forget();
            return;

            // Each await is followed by a cancellation check, so after Dispose no later step runs
            // and NeedsWait is not reset.
            async UniTaskVoid OpenSmartPhone()
            {
                NeedsWait = true;
                await OpenSmartPhoneImage(command.ImageAddress, m_CancellationDisposable.Token);
                if (m_CancellationDisposable.Token.IsCancellationRequested)
                {
                    return;
                }

                // Blocks until the proceed key is triggered, so the close animation starts only
                // after player input.
                await WaitKeyInput();
                if (m_CancellationDisposable.Token.IsCancellationRequested)
                {
                    return;
                }

                await CloseSmartPhoneImage(m_CancellationDisposable.Token);
                if (m_CancellationDisposable.Token.IsCancellationRequested)
                {
                    return;
                }

                // The command's wait counts from the end of the close animation.
                await TimerFactory.WaitWithUnityTime(command.WaitSeconds, this, m_CancellationDisposable.Token);
                if (m_CancellationDisposable.Token.IsCancellationRequested)
                {
                    return;
                }

                NeedsWait = false;
            }
        }

        public void PlayCommand(IStartImageCommand command)
        {
            if (m_SmartPhoneImageView != null)
            {
                return;
            }

            OpenSmartPhone().Forget();
            return;

            // Same open step as the show command but with no key wait or close, so the image stays
            // up until a finish command arrives.
            async UniTaskVoid OpenSmartPhone()
            {
                NeedsWait = true;
                await OpenSmartPhoneImage(command.ImageAddress, m_CancellationDisposable.Token);
                if (m_CancellationDisposable.Token.IsCancellationRequested)
                {
                    return;
                }

                await TimerFactory.WaitWithUnityTime(command.WaitSeconds, this, m_CancellationDisposable.Token);
                if (m_CancellationDisposable.Token.IsCancellationRequested)
                {
                    return;
                }

                NeedsWait = false;
            }
        }

        public void PlayCommand(IFinishImageCommand command)
        {
            // There is nothing to close unless an image was opened earlier.
            if (m_SmartPhoneImageView == null)
            {
                return;
            }

            CloseSmartPhone().Forget();
            return;

            async UniTaskVoid CloseSmartPhone()
            {
                NeedsWait = true;
                await CloseSmartPhoneImage(m_CancellationDisposable.Token);
                if (m_CancellationDisposable.Token.IsCancellationRequested)
                {
                    return;
                }

                await TimerFactory.WaitWithUnityTime(command.WaitSeconds, this, m_CancellationDisposable.Token);
                if (m_CancellationDisposable.Token.IsCancellationRequested)
                {
                    return;
                }

                NeedsWait = false;
            }
        }

        #region Private

        private async UniTask OpenSmartPhoneImage(string address, CancellationToken cancellationToken)
        {
            var instantiate = await ServiceLocator.Resolve<IAssetLoader>()
                .InstantiateAsync(address, parent: null, cancellationToken: cancellationToken);
            // If cancelled while loading, the fresh instance is disposed at once and the view
            // field is not set.
            if (cancellationToken.IsCancellationRequested)
            {
                instantiate.Dispose();
                return;
            }

            // From here the instance lives until CloseSmartPhoneImage clears this collection or
            // Dispose runs.
            instantiate.AddTo(m_SmartPhoneImageDisposables);

            m_SmartPhoneImageView = instantiate.Asset.GetComponent<SmartPhoneImageView>();

            // Returns once the prefab's animator leaves its Start state, that is, after the
            // opening animation.
            await m_SmartPhoneImageView.Animator.WaitStateExit(stateName: "Start", m_CancellationDisposable.Token);
        }

        /// <summary>
        /// Expects m_SmartPhoneImageView to have been set by an earlier open step; the key help is
        /// hidden before Finish plays, and the instance is released only if that animation
        /// completes without cancellation.
        /// </summary>
        private async UniTask CloseSmartPhoneImage(CancellationToken cancellationToken)
        {
            m_SmartPhoneImageView.KeyHelpListView.Hide();
            await m_SmartPhoneImageView.Animator.PlayAnimation(stateName: "Finish", layer: null, cancellationToken);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            m_SmartPhoneImageDisposables.Clear();
        }

        private async UniTask WaitKeyInput()
        {
            // Keeps the input handler in m_Disposables, so Dispose also frees it if the key is
            // never pressed.
            var input = InputtableFactory.CreateInputtable(17, 17, ProcessInput)
                .AddTo(m_Disposables);
            input.IsInputEnabled = true;
            m_SmartPhoneImageView.KeyHelpListView.ShowKeyHelpList(new IKeyHelpViewModel[]
            {
                KeyHelpViewModelFactory.Create("MID_SYSTEM_PROCEED", new[] { 4 })
            });

            // Completes on the first value from m_Input; the handler is disposed afterwards, so
            // later key presses do nothing here.
            await m_Input.First();

            input.Dispose();
        }

        /// <summary>
        /// Returns true only when the proceed key is triggered, after pushing one value to m_Input;
        /// every other input returns false.
        /// </summary>
        private bool ProcessInput(IDeviceInput input, double deltaSeconds, double mouseDeltaSeconds)
        {
            if (input.IsKeyTriggered(4))
            {
                m_Input.OnNext(Unit.Default);
                return true;
            }

            return false;
        }

        #endregion
    }
}
