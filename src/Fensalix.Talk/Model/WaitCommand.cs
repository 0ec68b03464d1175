namespace Fensalix.Talk.Model
{
    /// <summary>
    /// ウェイトコマンドを表すインターフェースです。
    /// </summary>
    public interface IWaitCommand : ITalkCommand
    {
        /// <summary>
        /// ウェイトする秒数
        /// </summary>
        float CommandWaitSeconds { get; }
    }

    /// <summary>
    /// ウェイトコマンドを表すクラスです。
    /// </summary>
    public class WaitCommand : TalkCommand, IWaitCommand
    {
        /// <inheritdoc/>
        public float CommandWaitSeconds { get; set; }
    }
}
