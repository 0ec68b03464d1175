/*
 * Shows a choice menu for a choice command and keeps NeedsWait raised until the player decides and
 * the menu has closed. InitializeView supplies the choice masters, which PlayCommand looks up by
 * ChoiceId, and the master's candidate texts become the menu's list entries. The menu is
 * instantiated from the asset cache under a serialized parent. Its Decided stream drives the exit,
 * the optional wait and the final lowering of NeedsWait.
 */
using Fensalix.Asset;
using Fensalix.Talk.Model;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Time;
using HeavisideCreations.UI.Menu;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Fensalix.Talk.View.Test
{
    /// <summary>
    /// 選択肢コマンドビューのインターフェース。
    /// </summary>
    internal interface IChoiceCommandView : ITalkCommandView, View.IChoiceCommandView
    {
        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="choiceMasterDictionary">選択肢マスターディクショナリ</param>
        void InitializeView(IReadOnlyDictionary<string, IChoiceMaster> choiceMasterDictionary);

        /// <summary>
        /// 選択肢コマンドを再生します。
        /// </summary>
        /// <param name="command">選択肢コマンド</param>
        /// <param name="isImmediate">即時に反映する場合は<c>true</c></param>
        void PlayCommand(IChoiceCommand command, bool isImmediate);
    }

    /// <summary>
    /// 選択肢コマンドを再生するビューコンポーネント。
    /// </summary>
    internal class ChoiceCommandView : PausableBehaviour, IChoiceCommandView
    {
        [SerializeField]
        private Transform m_MenuParent;

        /// <summary>
        /// Set by InitializeView, which must run before PlayCommand or the lookup has no
        /// dictionary.
        /// </summary>
        private IReadOnlyDictionary<string, IChoiceMaster> m_ChoiceMasterDictionary;

        /// <inheritdoc/>
        public bool NeedsWait { get; private set; }

        /// <inheritdoc/>
        public bool CanOpenSmartPhone => false;

        /// <inheritdoc/>
        public void InitializeView(IReadOnlyDictionary<string, IChoiceMaster> choiceMasterDictionary)
        {
            this.NeedsWait = false;
            this.m_ChoiceMasterDictionary = choiceMasterDictionary;
        }

        /// <inheritdoc/>
        public void PlayCommand(IChoiceCommand command, bool isImmediate)
        {
            // Immediate playback and unknown choice ids both return without showing a menu and
            // without touching NeedsWait, so the talk does not block on them.
            if (isImmediate)
            {
                return;
            }

            if (!this.m_ChoiceMasterDictionary.TryGetValue(command.ChoiceId, out var choiceMaster))
            {
                return;
            }

            this.NeedsWait = true;

            var menu = ServiceLocator.Resolve<IAssetCache>()
                .InstantiateMenu("Talk/ChoiceMenu", this.m_MenuParent);
            // Subscribed before Enter so the handler is attached before the menu is shown. The
            // decided index itself is not used here.
            menu.Decided.Subscribe((index) =>
            {
                UniTask.Void(async (token) =>
                {
                    await menu.Exit(token);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Unlike the appear and disappear views, this wait is not gated on
                    // isImmediate, because immediate playback has already returned above.
                    if (command.WaitSeconds > 0.0f)
                    {
                        await TimerFactory.WaitWithUnityTime(command.WaitSeconds, this, token);
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                    }

                    this.NeedsWait = false;
                }, this.CancellationTokenOnDestroy);
            });
            // Each candidate's Text, in list order, becomes one entry under the "Text" key.
            var args = MenuArgsFactory.CreateListMenuArgs("Text",
                choiceMaster.CandidateList.Select(candidate => candidate.Text).ToArray());
            menu.Enter(0, true, args, this.CancellationTokenOnDestroy);
        }
    }
}
