// Heaviside Creations のフレームワーク (HeavisideCreations.Input.KeyCode) のスタンドインです。
namespace HeavisideCreations.Input
{
    public enum KeyCode
    {
        Escape,
        UpArrow,
        DownArrow,
    }
}
