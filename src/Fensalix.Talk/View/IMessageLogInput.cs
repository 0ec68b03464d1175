/*
 * Declares a single input stream, Cancelled, for the message log view.
 */
using System;
using UniRx;

namespace Fensalix.Talk.View
{
    public interface IMessageLogInput
    {
        /// <summary>
        /// ログ表示を閉じる操作が行われた場合に発行されます。
        /// </summary>
        IObservable<Unit> Cancelled { get; }
    }
}
