namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 会話コマンドを表すインターフェースです。
    /// </summary>
    public interface ITalkCommand
    {
        /// <summary>
        /// 対象となる人物の番号
        /// </summary>
        int PersonIndex { get; }

        /// <summary>
        /// 再生するアニメーションの番号（-1の場合はアニメーションなし）
        /// </summary>
        int AnimationIndex { get; }
    }

    /// <summary>
    /// 会話コマンドの基底クラスです。
    /// </summary>
    public abstract class TalkCommand : ITalkCommand
    {
        /// <inheritdoc/>
        public int PersonIndex { get; set; }

        /// <inheritdoc/>
        public int AnimationIndex { get; set; } = -1;
    }
}
