// Heaviside Creations のフレームワーク (HeavisideCreations.UI.KeyHelp.IKeyHelpListView) のスタンドインです。
namespace HeavisideCreations.UI.KeyHelp
{
    public interface IKeyHelpListView
    {
        void ShowKeyHelpList(IKeyHelpViewModel[] viewModels);

        void Hide();
    }
}
