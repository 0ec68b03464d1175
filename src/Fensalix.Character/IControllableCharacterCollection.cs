using Cysharp.Threading.Tasks;

namespace Fensalix.Character
{
    /// <summary>
    /// キャラクターの登場と退場を操作できるキャラクターコレクションを表すインターフェースです。
    /// </summary>
    public interface IControllableCharacterCollection : ICharacterCollection
    {
        /// <summary>
        /// マスターの人物のキャラクターを舞台に出します。
        /// </summary>
        /// <param name="master">キャラクターマスター</param>
        UniTask<ICharacter> PopCharacterAsync(ICharacterMaster master);

        /// <summary>
        /// 人物のキャラクターを舞台から取り除きます。
        /// </summary>
        /// <param name="personIndex">人物の番号</param>
        void RemoveCharacter(int personIndex);
    }
}
