namespace Fensalix.Prop
{
    /// <summary>
    /// 卓上のチップの集まりを表すインターフェースです。
    /// </summary>
    public interface IChipCollection
    {
        /// <summary>
        /// 卓上のチップをすべて取り除きます。
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// 卓上のチップの集まりのコンポーネント。
    /// </summary>
    internal class ChipCollection : PropPieces, IChipCollection
    {
    }
}
