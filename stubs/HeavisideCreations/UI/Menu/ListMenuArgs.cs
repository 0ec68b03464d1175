// Heaviside Creations のフレームワークのメニュー引数のスタンドインです。
using System.Collections.Generic;

namespace HeavisideCreations.UI.Menu
{
    public sealed class ListMenuArgs
    {
        public ListMenuArgs(IReadOnlyList<string> items)
        {
            this.Items = items;
        }

        public IReadOnlyList<string> Items { get; }
    }
}
