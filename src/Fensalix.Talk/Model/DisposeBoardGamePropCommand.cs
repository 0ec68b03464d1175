namespace Fensalix.Talk.Model
{
    /// <summary>
    /// ボードゲームの小道具を破棄するコマンドを表すインターフェースです。
    /// </summary>
    public interface IDisposeBoardGamePropCommand : ITalkCommand
    {
    }

    /// <summary>
    /// ボードゲームの小道具を破棄するコマンドを表すクラスです。
    /// </summary>
    public class DisposeBoardGamePropCommand : TalkCommand, IDisposeBoardGamePropCommand
    {
    }
}
