namespace Fensalix.Talk.Model
{
    /// <summary>
    /// BGM再生コマンドを表すインターフェースです。
    /// </summary>
    public interface IPlayBgmCommand : ITalkCommand
    {
        /// <summary>
        /// BGMのアドレス
        /// </summary>
        string BgmAddress { get; }

        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// BGM再生コマンドを表すクラスです。
    /// </summary>
    public class PlayBgmCommand : TalkCommand, IPlayBgmCommand
    {
        /// <inheritdoc/>
        public string BgmAddress { get; set; }

        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
