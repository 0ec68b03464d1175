namespace Fensalix.Prop
{
    /// <summary>
    /// 卓上のカードの集まりを表すインターフェースです。
    /// </summary>
    public interface ICardCollection
    {
        /// <summary>
        /// 卓上のカードをすべて取り除きます。
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// 卓上のカードの集まりのコンポーネント。
    /// </summary>
    internal class CardCollection : PropPieces, ICardCollection
    {
    }
}
