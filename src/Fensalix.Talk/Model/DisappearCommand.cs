namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 退場コマンドを表すインターフェースです。
    /// </summary>
    public interface IDisappearCommand : ITalkCommand
    {
        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// 退場コマンドを表すクラスです。
    /// </summary>
    public class DisappearCommand : TalkCommand, IDisappearCommand
    {
        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
