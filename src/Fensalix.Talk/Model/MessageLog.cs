using System.Collections.Generic;

namespace Fensalix.Talk.Model
{
    /// <summary>
    /// メッセージログを表すインターフェースです。
    /// </summary>
    public interface IMessageLog
    {
        /// <summary>
        /// 再生済みのメッセージコマンドのリスト
        /// </summary>
        IReadOnlyList<IMessageCommand> Commands { get; }
    }

    /// <summary>
    /// メッセージログを表すクラスです。
    /// </summary>
    public class MessageLog : IMessageLog
    {
        /// <summary>
        /// 再生済みのメッセージコマンドのリスト
        /// </summary>
        private List<IMessageCommand> m_Commands = new List<IMessageCommand>();

        /// <inheritdoc/>
        public IReadOnlyList<IMessageCommand> Commands => this.m_Commands;

        /// <summary>
        /// 再生したメッセージコマンドを追加します。
        /// </summary>
        /// <param name="command">メッセージコマンド</param>
        public void Add(IMessageCommand command)
        {
            // Commands are kept in play order; the same command can be added more than once, and
            // Commands exposes this live list rather than a copy.
            this.m_Commands.Add(command);
        }
    }
}
