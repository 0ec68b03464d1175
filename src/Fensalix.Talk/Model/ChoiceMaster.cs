using System.Collections.Generic;

namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 選択肢マスターを表すインターフェースです。
    /// </summary>
    public interface IChoiceMaster
    {
        /// <summary>
        /// 選択肢の候補のリスト
        /// </summary>
        IReadOnlyList<IChoiceCandidate> CandidateList { get; }
    }

    /// <summary>
    /// 選択肢マスターを表すクラスです。
    /// </summary>
    public class ChoiceMaster : IChoiceMaster
    {
        /// <summary>
        /// 選択肢マスターを生成します。
        /// </summary>
        /// <param name="candidateList">選択肢の候補のリスト</param>
        public ChoiceMaster(IReadOnlyList<IChoiceCandidate> candidateList)
        {
            // The list is kept by reference, not copied, so later changes to a mutable list passed
            // in show through CandidateList; null is accepted.
            this.CandidateList = candidateList;
        }

        /// <inheritdoc/>
        public IReadOnlyList<IChoiceCandidate> CandidateList { get; }
    }
}
