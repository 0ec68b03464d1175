namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 画像表示開始コマンドを表すインターフェースです。
    /// </summary>
    public interface IStartImageCommand : ITalkCommand
    {
        /// <summary>
        /// 表示を開始する画像のアドレス
        /// </summary>
        string ImageAddress { get; }

        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// 画像表示開始コマンドを表すクラスです。
    /// </summary>
    public class StartImageCommand : TalkCommand, IStartImageCommand
    {
        /// <inheritdoc/>
        public string ImageAddress { get; set; }

        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
