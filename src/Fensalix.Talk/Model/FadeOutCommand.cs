namespace Fensalix.Talk.Model
{
    /// <summary>
    /// フェードアウトコマンドを表すインターフェースです。
    /// </summary>
    public interface IFadeOutCommand : ITalkCommand
    {
        /// <summary>
        /// フェードアウトにかける秒数
        /// </summary>
        float DurationSeconds { get; }

        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// フェードアウトコマンドを表すクラスです。
    /// </summary>
    public class FadeOutCommand : TalkCommand, IFadeOutCommand
    {
        /// <inheritdoc/>
        public float DurationSeconds { get; set; }

        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
