/*
 * Base contract shared by the talk command views: a pausable view exposing NeedsWait and
 * CanOpenSmartPhone.
 */
using HeavisideCreations.Time;

namespace Fensalix.Talk.View
{
    /// <summary>
    /// ビューを持つ会話コマンドを表すインターフェースです。
    /// </summary>
    public interface ITalkCommandView : IPausable
    {
        bool NeedsWait { get; }
        bool CanOpenSmartPhone { get; }

    }
}
