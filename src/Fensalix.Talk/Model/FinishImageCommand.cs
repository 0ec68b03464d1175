namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 画像表示終了コマンドを表すインターフェースです。
    /// </summary>
    public interface IFinishImageCommand : ITalkCommand
    {
        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// 画像表示終了コマンドを表すクラスです。
    /// </summary>
    public class FinishImageCommand : TalkCommand, IFinishImageCommand
    {
        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
