using Fensalix.Character;
using Fensalix.Talk.Model;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Time;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

using IChoiceCommandView = Fensalix.Talk.View.Test.IChoiceCommandView;
using ChoiceCommandView = Fensalix.Talk.View.Test.ChoiceCommandView;
using IAppearCommandView = Fensalix.Talk.View.Internal.IAppearCommandView;
using AppearCommandView = Fensalix.Talk.View.Internal.AppearCommandView;
using IDisappearCommandView = Fensalix.Talk.View.Internal.IDisappearCommandView;
using DisappearCommandView = Fensalix.Talk.View.Internal.DisappearCommandView;

namespace Fensalix.Talk.View
{
    /// <summary>
    /// 会話演出に関するビューのコントローラークラス。
    /// </summary>
    internal class TalkView : PausableBehaviour, ITalkView
    {
        [SerializeField]
        private GameObject m_MessageCommandViewObject;

        [SerializeField]
        private GameObject m_SeCommandViewObject;

        [SerializeField]
        private GameObject m_AppearCommandViewObject;

        [SerializeField]
        private GameObject m_DisappearCommandViewObject;

        [SerializeField]
        private GameObject m_FadeCommandViewObject;

        [SerializeField]
        private GameObject m_MoveCommandViewObject;

        [SerializeField]
        private GameObject m_ChoiceCommandViewObject;

        private IMessageCommandView m_MessageCommandView;

        private ISeCommandView m_SeCommandView;

        private IAppearCommandView m_AppearCommandView;

        private IDisappearCommandView m_DisappearCommandView;

        private IFadeCommandView m_FadeCommandView;

        private IMoveCommandView m_MoveCommandView;

        private IChoiceCommandView m_ChoiceCommandView;

        private IPlayBgmCommandView m_PlayBgmCommandView;

        private IBackgroundImageView m_BackgroundImageView;

        private IChangeCameraFovCommandView m_ChangeCameraFovCommandView;

        private ITalkCommandView[] m_CommandViews;

        private IControllableCharacterCollection m_CharacterCollection;

        /// <inheritdoc/>
        public bool NeedsWait
        {
            get
            {
                // True while a wait command is running or while any command view still waits.
                return this.m_WaitKeys.Count > 0
                    || this.m_CommandViews.Any(view => view.NeedsWait);
            }
        }

        /// <inheritdoc/>
        public bool CanOpenSmartPhone
        {
            get
            {
                // True if any view allows it. The appear, disappear and choice views always return
                // false.
                return this.m_CommandViews
                    .Any(view => view.CanOpenSmartPhone);
            }
        }

        /// <inheritdoc/>
        public IObservable<int> GlossaryDisplayed => this.m_MessageCommandView.GlossaryDisplayed;

        private void Awake()
        {
            this.m_MessageCommandView
                = this.m_MessageCommandViewObject.GetComponent<IMessageCommandView>();
            this.m_SeCommandView
                = this.m_SeCommandViewObject.GetComponent<ISeCommandView>();
            this.m_AppearCommandView
                = this.m_AppearCommandViewObject.GetComponent<IAppearCommandView>();
            this.m_DisappearCommandView
                = this.m_DisappearCommandViewObject.GetComponent<IDisappearCommandView>();
            this.m_FadeCommandView
                = this.m_FadeCommandViewObject.GetComponent<IFadeCommandView>();
            this.m_MoveCommandView
                = this.m_MoveCommandViewObject.GetComponent<IMoveCommandView>();
            this.m_ChoiceCommandView
                = this.m_ChoiceCommandViewObject.GetComponent<IChoiceCommandView>();
            // These three views are created here rather than serialized, and they are disposed
            // with this component.
            this.m_PlayBgmCommandView
                = CommandViewFactory.CreatePlayBgmCommandView()
                .AddTo(this);
            this.m_BackgroundImageView
                = CommandViewFactory.CreateBackgroundImageView()
                .AddTo(this);
            this.m_ChangeCameraFovCommandView
                = CommandViewFactory.CreateChangeCameraFovCommandView()
                .AddTo(this);

            // Every view in this array is polled by NeedsWait and CanOpenSmartPhone, so a new view
            // must also be added here.
            this.m_CommandViews = new ITalkCommandView[]
            {
                this.m_MessageCommandView,
                this.m_SeCommandView,
                this.m_AppearCommandView,
                this.m_DisappearCommandView,
                this.m_FadeCommandView,
                this.m_MoveCommandView,
                this.m_ChoiceCommandView,
                this.m_PlayBgmCommandView,
                this.m_BackgroundImageView,
                this.m_ChangeCameraFovCommandView,
            };

            for (int i = 0; i < this.m_CommandViews.Length; i++)
            {
                this.Subscribe(this.m_CommandViews[i])
                    .AddTo(this);
            }

            // The registration is undone when this component is destroyed.
            ServiceLocator.Register<ITalkView>(this)
                .AddTo(this);
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="characterCollection">キャラクターコレクション</param>
        /// <param name="choiceMasterDictionary">選択肢マスターディクショナリ</param>
        public void InitializeView(
            IControllableCharacterCollection characterCollection,
            IReadOnlyDictionary<string, IChoiceMaster> choiceMasterDictionary)
        {
            // Must be called before PlayCommand, which uses the collection for animation triggers.
            // Only the disappear view receives the collection here.
            this.m_CharacterCollection = characterCollection;
            this.m_MessageCommandView.InitializeView();
            this.m_SeCommandView.InitializeView();
            this.m_AppearCommandView.InitializeView();
            this.m_DisappearCommandView.InitializeView(this.m_CharacterCollection);
            this.m_FadeCommandView.InitializeView();
            this.m_MoveCommandView.InitializeView();
            this.m_ChoiceCommandView.InitializeView(choiceMasterDictionary);
            this.m_PlayBgmCommandView.InitializeView();
            this.m_BackgroundImageView.InitializeView();
            this.m_ChangeCameraFovCommandView.InitializeView();
        }

        /// <summary>
        /// 終了処理を行います。
        /// </summary>
        public void FinalizeView()
        {
            // Only the message window is hidden here.
            this.m_MessageCommandView.HideWindow();
        }

        /// <inheritdoc/>
        public void PlayCommand(ITalkCommand command, bool isImmediate)
        {
            // Animation triggers fire before the command is dispatched and are skipped in
            // immediate play. A negative index means no animation.
            if (command.AnimationIndex >= 0 && !isImmediate)
            {
                var trigger = "";
                // Indices without a case here leave the trigger name empty.
                switch (command.AnimationIndex)
                {
                    case 2:
                        trigger = "Grip";
                        break;
                    case 3:
                        trigger = "SwingArm";
                        break;
                    case 4:
                        trigger = "HappyMale";
                        break;
                    case 5:
                        trigger = "HappyFemale";
                        break;
                    case 6:
                        trigger = "FeelDownMale";
                        break;
                    case 7:
                        trigger = "FeelDownFemale";
                        break;
                    case 8:
                        trigger = "Irritated";
                        break;
                    case 9:
                        trigger = "OpeningStartToTalkIdle";
                        break;
                    case 10:
                        trigger = "TurnLeft";
                        break;
                    case 11:
                        trigger = "TurnRight";
                        break;
                }

                this.m_CharacterCollection
                    .GetCharacterFromIndex(command.PersonIndex)
                    .Animator.SetTrigger(trigger);
            }

            // Message commands return before HideWindow, so the window stays open across
            // consecutive messages. Any other command closes it.
            if (command is IMessageCommand messageCommand)
            {
                // In immediate play, message, sound effect, wait and image commands are skipped
                // entirely. The other commands receive isImmediate and apply their end state at
                // once.
                if (!isImmediate)
                {
                    this.m_MessageCommandView.PlayCommand(messageCommand);
                }

                return;
            }

            this.m_MessageCommandView.HideWindow();

            if (command is ISeCommand seCommand)
            {
                if (!isImmediate)
                {
                    this.m_SeCommandView.PlayCommand(seCommand);
                }

                return;
            }
            if (command is IAppearCommand appearCommand)
            {
                this.m_AppearCommandView.PlayCommand(appearCommand, isImmediate);
                return;
            }
            if (command is IDisappearCommand disappearCommand)
            {
                this.m_DisappearCommandView.PlayCommand(disappearCommand, isImmediate);
                return;
            }
            if (command is IWaitCommand waitCommand)
            {
                if (!isImmediate)
                {
                    this.PlayWaitCommand(waitCommand);
                }

                return;
            }
            if (command is IFadeOutCommand fadeOutCommand)
            {
                this.m_FadeCommandView.PlayFadeOutCommand(fadeOutCommand, isImmediate);
                return;
            }
            if (command is IFadeInCommand fadeInCommand)
            {
                this.m_FadeCommandView.PlayFadeInCommand(fadeInCommand, isImmediate);
                return;
            }
            if (command is IMoveCommand moveCommand)
            {
                this.m_MoveCommandView.PlayCommand(moveCommand, isImmediate);
                return;
            }
            if (command is IChoiceCommand choiceCommand)
            {
                this.m_ChoiceCommandView.PlayCommand(choiceCommand, isImmediate);
                return;
            }
            // Board game props are cleared even in immediate play.
            if (command is IDisposeBoardGamePropCommand)
            {
                this.PlayDisposeBoardGamePropCommand();
                return;
            }
            if (command is IPlayBgmCommand playBgmCommand)
            {
                this.m_PlayBgmCommandView.PlayCommand(playBgmCommand, isImmediate);
                return;
            }
            if (command is IShowImageCommand showImageCommand)
            {
                if (!isImmediate)
                {
                    this.m_BackgroundImageView.PlayCommand(showImageCommand);
                }

                return;
            }
            if (command is IStartImageCommand startImageCommand)
            {
                if (!isImmediate)
                {
                    this.m_BackgroundImageView.PlayCommand(startImageCommand);
                }

                return;
            }
            if (command is IFinishImageCommand finishImageCommand)
            {
                if (!isImmediate)
                {
                    this.m_BackgroundImageView.PlayCommand(finishImageCommand);
                }

                return;
            }
            if (command is IChangeCameraFovCommand changeCameraFovCommand)
            {
                this.m_ChangeCameraFovCommandView.PlayCommand(changeCameraFovCommand, isImmediate);
                return;
            }
        }

        private const string c_WaitCommandKey = "WaitCommand";

        private HashSet<string> m_WaitKeys = new HashSet<string>();

        private void PlayWaitCommand(IWaitCommand command)
        {
            // Starting a wait while one is running keeps a single key, and the first timer to
            // finish removes it.
            this.m_WaitKeys.Add(c_WaitCommandKey);
            UniTask.Void(async (token) =>
            {
                await TimerFactory
                    .WaitWithUnityTime(command.CommandWaitSeconds, this, token);
                // Cancelled only when this component is destroyed, in which case the key stays in
                // the set.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                this.m_WaitKeys.Remove(c_WaitCommandKey);
            }, this.CancellationTokenOnDestroy);
        }

        private void PlayDisposeBoardGamePropCommand()
        {
            var propCollection = ServiceLocator.Resolve<Prop.IPropCollection>();
            // Both props must be registered under these names. They are looked up again on each
            // call.
            var cardCollection = propCollection.GetProp<Prop.ICardCollection>("CardCollection");
            var chipCollection = propCollection.GetProp<Prop.IChipCollection>("ChipCollection");

            cardCollection.Clear();
            chipCollection.Clear();
        }

        /// <summary>
        /// スキップの有効／無効を設定します。
        /// </summary>
        /// <param name="isEnable">スキップを有効にする場合は<c>true</c></param>
        public void SetSkipEnabled(bool isEnable)
        {
            // Skip only affects message playback.
            this.m_MessageCommandView.SetSkipEnabled(isEnable);
        }
    }
}
