namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 画像表示コマンドを表すインターフェースです。
    /// </summary>
    public interface IShowImageCommand : ITalkCommand
    {
        /// <summary>
        /// 表示する画像のアドレス
        /// </summary>
        string ImageAddress { get; }

        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// 画像表示コマンドを表すクラスです。
    /// </summary>
    public class ShowImageCommand : TalkCommand, IShowImageCommand
    {
        /// <inheritdoc/>
        public string ImageAddress { get; set; }

        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
