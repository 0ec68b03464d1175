// Heaviside Creations のフレームワークのメッセージマネージャーのスタンドインです。テキストは言語ごとにホストが入れます。
using System.Collections.Generic;
using Reactive.Bindings;

namespace HeavisideCreations.Message
{
    public sealed class MessageManager : IMessageManager
    {
        private readonly Dictionary<(LanguageCode, string), string> m_Texts = new();
        private readonly ReactiveProperty<LanguageCode> m_Language = new(initialValue: LanguageCode.Japanese);

        public IReadOnlyReactiveProperty<LanguageCode> Language => this.m_Language;

        /// <summary>
        /// 今の言語のテキストを返します。知らないIDはIDそのものを返します。
        /// </summary>
        public string Get(string messageId)
        {
            return this.m_Texts.TryGetValue((this.m_Language.Value, messageId), out var text) ? text : messageId;
        }

        /// <summary>
        /// 今の言語のテキストを設定します。
        /// </summary>
        public void SetText(string messageId, string text)
        {
            this.m_Texts[(this.m_Language.Value, messageId)] = text;
        }

        public void SetLanguage(LanguageCode language)
        {
            this.m_Language.Value = language;
        }
    }
}
