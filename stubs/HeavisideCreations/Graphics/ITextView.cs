// Heaviside Creations のフレームワーク (HeavisideCreations.Graphics.ITextView) のスタンドインです。
namespace HeavisideCreations.Graphics
{
    public interface ITextView
    {
        void SetText(string text);
    }
}
