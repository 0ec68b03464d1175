// Heaviside Creations のフレームワーク (HeavisideCreations.Sound.IMenuSoundPlayer) のスタンドインです。
namespace HeavisideCreations.Sound
{
    public interface IMenuSoundPlayer
    {
        void PlayDecideSe();
    }
}
