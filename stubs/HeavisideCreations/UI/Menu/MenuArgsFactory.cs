// Heaviside Creations のフレームワーク (HeavisideCreations.UI.Menu.MenuArgsFactory) のスタンドインです。
namespace HeavisideCreations.UI.Menu
{
    public static class MenuArgsFactory
    {
        public static ListMenuArgs CreateListMenuArgs(string fieldName, string[] items)
        {
            return new ListMenuArgs(fieldName, items);
        }
    }
}
