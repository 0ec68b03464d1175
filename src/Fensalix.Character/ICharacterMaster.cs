namespace Fensalix.Character
{
    /// <summary>
    /// キャラクターマスターを表すインターフェースです。
    /// </summary>
    public interface ICharacterMaster
    {
        /// <summary>
        /// 人物の番号
        /// </summary>
        int PersonIndex { get; }
    }
}
