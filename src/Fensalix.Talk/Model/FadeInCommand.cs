namespace Fensalix.Talk.Model
{
    /// <summary>
    /// フェードインコマンドを表すインターフェースです。
    /// </summary>
    public interface IFadeInCommand : ITalkCommand
    {
        /// <summary>
        /// フェードインにかける秒数
        /// </summary>
        float DurationSeconds { get; }

        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// フェードインコマンドを表すクラスです。
    /// </summary>
    public class FadeInCommand : TalkCommand, IFadeInCommand
    {
        /// <inheritdoc/>
        public float DurationSeconds { get; set; }

        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
