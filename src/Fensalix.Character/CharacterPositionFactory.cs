/*
 * Builds positions identified only by names. Chair 1 becomes Chair1 and position id 4 becomes
 * Position4, so a chair and a position id never get the same name, even with equal numbers.
 */
namespace Fensalix.Character
{
    /// <summary>
    /// キャラクターの位置を生成します。
    /// </summary>
    public static class CharacterPositionFactory
    {
        /// <summary>
        /// 椅子の位置を生成します。
        /// </summary>
        /// <param name="chairIndex">椅子の番号</param>
        public static CharacterPosition CreateChairPosition(int chairIndex)
        {
            return new CharacterPosition($"Chair{chairIndex}");
        }

        /// <summary>
        /// 位置IDの位置を生成します。
        /// </summary>
        /// <param name="positionId">位置ID</param>
        public static CharacterPosition CreateFromPositionId(int positionId)
        {
            return new CharacterPosition($"Position{positionId}");
        }
    }
}
