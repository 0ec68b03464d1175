using System;
using System.Collections.Generic;
using HeavisideCreations.Time;
using Fensalix.Character;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    /// <summary>
    /// 会話画面を表すインターフェースです。
    /// </summary>
    public interface ITalkView : IPausable
    {
        /// <summary>
        /// 会話画面を初期化します。
        /// ※ 会話画面の開始時に必ず呼び出してください。
        /// </summary>
        void InitializeView(IControllableCharacterCollection characterCollection, IReadOnlyDictionary<string, IChoiceMaster> choiceMasterDictionary);

        /// <summary>
        /// 会話画面を破棄します。
        /// ※ 会話終了後など画面が不要になった時に呼び出してください。
        /// </summary>
        void FinalizeView();

        /// <summary>
        /// ウェイトの実施が必要かどうか
        /// ※ ウェイトの実施が必要な場合はtrueを返します。
        /// </summary>
        bool NeedsWait { get; }

        /// <summary>
        /// スマートフォンを開けるかどうか
        /// </summary>
        bool CanOpenSmartPhone { get; }

        /// <summary>
        /// 用語が表示された場合に用語IDが発行されます。
        /// </summary>
        IObservable<int> GlossaryDisplayed { get; }

        /// <summary>
        /// メッセージのスキップ操作の有効性を設定します。
        /// </summary>
        /// <param name="isEnable">スキップ操作が可能か</param>
        void SetSkipEnabled(bool isEnable);

        /// <summary>
        /// 会話コマンドを実行します。
        /// </summary>
        void PlayCommand(ITalkCommand command, bool isImmediate);
    }
}
