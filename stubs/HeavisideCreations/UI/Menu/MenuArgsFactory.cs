// Heaviside Creations のフレームワーク (HeavisideCreations.UI.Menu.MenuArgsFactory) のスタンドインです。
namespace HeavisideCreations.UI.Menu
{
    public static class MenuArgsFactory
    {
        /// <param name="fieldName">項目のテキストを表示する欄の名前。このスタンドインは使いません。</param>
        public static ListMenuArgs CreateListMenuArgs(string fieldName, string[] items)
        {
            return new ListMenuArgs(items);
        }
    }
}
