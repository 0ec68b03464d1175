// Heaviside Creations のフレームワーク (HeavisideCreations.Message.IMessageManager) のスタンドインです。
using Reactive.Bindings;

namespace HeavisideCreations.Message
{
    /// <summary>
    /// メッセージIDから表示言語のテキストを引きます。
    /// </summary>
    public interface IMessageManager
    {
        string Get(string messageId);

        IReadOnlyReactiveProperty<LanguageCode> Language { get; }
    }
}
