namespace Fensalix.Talk.Model
{
    /// <summary>
    /// メッセージコマンドを表すインターフェースです。
    /// </summary>
    public interface IMessageCommand : ITalkCommand
    {
        /// <summary>
        /// メッセージのID
        /// </summary>
        string MessageId { get; }

        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// メッセージコマンドを表すクラスです。
    /// </summary>
    public class MessageCommand : TalkCommand, IMessageCommand
    {
        /// <inheritdoc/>
        public string MessageId { get; set; }

        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
