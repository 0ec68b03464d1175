namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 選択肢コマンドを表すインターフェースです。
    /// </summary>
    public interface IChoiceCommand : ITalkCommand
    {
        /// <summary>
        /// 選択肢のID
        /// </summary>
        string ChoiceId { get; }

        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// 選択肢コマンドを表すクラスです。
    /// </summary>
    public class ChoiceCommand : TalkCommand, IChoiceCommand
    {
        /// <inheritdoc/>
        public string ChoiceId { get; set; }

        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
