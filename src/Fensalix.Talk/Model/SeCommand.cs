namespace Fensalix.Talk.Model
{
    /// <summary>
    /// SEコマンドを表すインターフェースです。
    /// </summary>
    public interface ISeCommand : ITalkCommand
    {
        /// <summary>
        /// SEのアセットID
        /// </summary>
        string SeId { get; }

        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// SEコマンドを表すクラスです。
    /// </summary>
    public class SeCommand : TalkCommand, ISeCommand
    {
        /// <inheritdoc/>
        public string SeId { get; set; }

        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
