// Heaviside Creations のフレームワーク (HeavisideCreations.UI.KeyHelp.KeyHelpViewModelFactory) のスタンドインです。
using System.Collections.Generic;

namespace HeavisideCreations.UI.KeyHelp
{
    public static class KeyHelpViewModelFactory
    {
        public static IKeyHelpViewModel Create(string messageId, int[] keys)
        {
            return new KeyHelpViewModel(messageId, keys);
        }

        private sealed record KeyHelpViewModel(string MessageId, IReadOnlyList<int> Keys) : IKeyHelpViewModel;
    }
}
