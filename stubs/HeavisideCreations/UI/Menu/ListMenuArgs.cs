// Heaviside Creations のフレームワークのメニュー引数のスタンドインです。
using System.Collections.Generic;

namespace HeavisideCreations.UI.Menu
{
    public sealed class ListMenuArgs
    {
        public ListMenuArgs(string fieldName, IReadOnlyList<string> items)
        {
            this.FieldName = fieldName;
            this.Items = items;
        }

        /// <summary>
        /// 項目のテキストを表示する欄の名前
        /// </summary>
        public string FieldName { get; }

        public IReadOnlyList<string> Items { get; }
    }
}
