namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 登場コマンドを表すインターフェースです。
    /// </summary>
    public interface IAppearCommand : ITalkCommand
    {
        /// <summary>
        /// 登場する椅子の番号
        /// </summary>
        int ChairIndex { get; }

        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// 登場コマンドを表すクラスです。
    /// </summary>
    public class AppearCommand : TalkCommand, IAppearCommand
    {
        /// <inheritdoc/>
        public int ChairIndex { get; set; }

        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
