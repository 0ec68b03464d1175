// Heaviside Creations のフレームワーク (HeavisideCreations.Sound.ISoundPlayer) のスタンドインです。
namespace HeavisideCreations.Sound
{
    public interface ISoundPlayer
    {
        void PlaySe(string assetId, float fadeInSeconds, bool isLoop);

        void PlayBgm(string address, float fadeDurationSeconds);

        void PauseVoice();

        void ResumeVoice();
    }
}
