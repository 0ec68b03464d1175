// Heaviside Creations のフレームワーク (HeavisideCreations.UI.KeyHelp.IKeyHelpViewModel) のスタンドインです。
using System.Collections.Generic;

namespace HeavisideCreations.UI.KeyHelp
{
    /// <summary>
    /// キーヘルプの1項目です。
    /// </summary>
    public interface IKeyHelpViewModel
    {
        string MessageId { get; }

        IReadOnlyList<int> Keys { get; }
    }
}
