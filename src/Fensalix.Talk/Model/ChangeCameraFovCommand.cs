namespace Fensalix.Talk.Model
{
    /// <summary>
    /// カメラ視野角変更コマンドを表すインターフェースです。
    /// </summary>
    public interface IChangeCameraFovCommand : ITalkCommand
    {
        /// <summary>
        /// 変更後の視野角
        /// </summary>
        float TargetFov { get; }

        /// <summary>
        /// 視野角の変更にかける秒数
        /// </summary>
        float TransitionDuration { get; }

        /// <summary>
        /// 余韻のウェイト秒数
        /// </summary>
        float WaitSeconds { get; }
    }

    /// <summary>
    /// カメラ視野角変更コマンドを表すクラスです。
    /// </summary>
    public class ChangeCameraFovCommand : TalkCommand, IChangeCameraFovCommand
    {
        /// <inheritdoc/>
        public float TargetFov { get; set; }

        /// <inheritdoc/>
        public float TransitionDuration { get; set; }

        /// <inheritdoc/>
        public float WaitSeconds { get; set; }
    }
}
