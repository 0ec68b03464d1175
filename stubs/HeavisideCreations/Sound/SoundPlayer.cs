// サウンドデバイスのスタンドインです。音は鳴らさず、頼まれたことを記録します。
using System.Collections.Generic;

namespace HeavisideCreations.Sound
{
    public sealed class SoundPlayer : ISoundPlayer, IMenuSoundPlayer
    {
        private readonly List<string> m_Requests = new();

        /// <summary>
        /// 頼まれた順の記録です。
        /// </summary>
        public IReadOnlyList<string> Requests => this.m_Requests;

        public void PlaySe(string assetId, float fadeInSeconds, bool isLoop) => this.m_Requests.Add($"SE {assetId} fade {fadeInSeconds} loop {isLoop}");

        public void PlayBgm(string address, float fadeDurationSeconds) => this.m_Requests.Add($"BGM {address} fade {fadeDurationSeconds}");

        public void PauseVoice() => this.m_Requests.Add("pause voice");

        public void ResumeVoice() => this.m_Requests.Add("resume voice");

        public void PlayDecideSe() => this.m_Requests.Add("decide SE");
    }
}
