/*
 * Declares the message view contract: reset, play a message command, toggle skip input, hide the
 * window, and expose glossary IDs as they are displayed. Unlike most command views here, its
 * PlayCommand takes no immediate flag.
 */
using System;
using HeavisideCreations.Time;
using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    public interface IMessageCommandView : ITalkCommandView, IPausable
    {
        void InitializeView();

        void PlayCommand(IMessageCommand command);

        /// <summary>
        /// メッセージのスキップ操作の有効性を設定します。
        /// </summary>
        /// <param name="isEnabled">スキップ操作が有効か</param>
        void SetSkipEnabled(bool isEnabled);

        /// <summary>
        /// メッセージウィンドウを隠します。
        /// </summary>
        void HideWindow();

        /// <summary>
        /// 用語が表示された場合に発行されます。
        /// </summary>
        IObservable<int> GlossaryDisplayed { get; }
    }
}
