using Fensalix.Talk.Model;

namespace Fensalix.Talk.View
{
    /// <summary>
    /// メッセージログビューを表すインターフェースです。
    /// </summary>
    public interface IMessageLogView
    {
        /// <summary>
        /// メッセージログビューを初期化します。
        /// </summary>
        void InitializeView(IMessageLog messageLog);

        /// <summary>
        /// スクロール可能な場合はtrue
        /// </summary>
        bool IsScrollable { get; }
    }
}
