namespace Fensalix.Talk.Model
{
    /// <summary>
    /// 移動コマンドを表すインターフェースです。
    /// </summary>
    public interface IMoveCommand : ITalkCommand
    {
        /// <summary>
        /// 移動先の位置ID
        /// </summary>
        int PositionId { get; }

        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// 移動コマンドを表すクラスです。
    /// </summary>
    public class MoveCommand : TalkCommand, IMoveCommand
    {
        /// <inheritdoc/>
        public int PositionId { get; set; }

        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
