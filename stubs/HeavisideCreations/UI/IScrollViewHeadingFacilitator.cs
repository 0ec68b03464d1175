// Heaviside Creations のフレームワーク (HeavisideCreations.UI.IScrollViewHeadingFacilitator) のスタンドインです。呼び出し側は探すだけで、メンバーを使いません。
namespace HeavisideCreations.UI
{
    public interface IScrollViewHeadingFacilitator
    {
    }
}
