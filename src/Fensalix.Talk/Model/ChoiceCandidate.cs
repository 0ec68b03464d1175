namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 選択肢の候補を表すインターフェースです。
    /// </summary>
    public interface IChoiceCandidate
    {
        /// <summary>
        /// 選択肢に表示するテキスト
        /// </summary>
        string Text { get; }
    }

    /// <summary>
    /// 選択肢の候補を表すクラスです。
    /// </summary>
    public class ChoiceCandidate : IChoiceCandidate
    {
        /// <summary>
        /// 選択肢の候補を生成します。
        /// </summary>
        /// <param name="text">選択肢に表示するテキスト</param>
        public ChoiceCandidate(string text)
        {
            // The text is kept as given; a null text is accepted and stays null.
            this.Text = text;
        }

        /// <inheritdoc/>
        public string Text { get; }
    }
}
