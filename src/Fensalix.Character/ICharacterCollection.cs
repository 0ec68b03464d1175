namespace Fensalix.Character
{
    /// <summary>
    /// 会話の舞台にいるキャラクターの集まりを表すインターフェースです。
    /// </summary>
    public interface ICharacterCollection
    {
        /// <summary>
        /// 人物の番号からキャラクターを取得します。舞台にいない場合はnullを返します。
        /// </summary>
        /// <param name="personIndex">人物の番号</param>
        ICharacter GetCharacterFromIndex(int personIndex);
    }
}
