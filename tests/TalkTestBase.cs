/*
 * Gives each test a fresh scene, a player writing into an in-memory writer, and a list collecting
 * glossary ids from the talk view, then runs a fixed setup script of text and choice definitions
 * before the test body.
 */
using Fensalix.Example;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fensalix.Tests
{
    /// <summary>
    /// 例のプログラムと同じ会話シーンとプレイヤーを、テストごとに新しく組み立てます。
    /// </summary>
    public abstract class TalkTestBase
    {
        internal readonly TalkScene m_Scene = new TalkScene();
        internal readonly StringWriter m_Output = new StringWriter();
        internal readonly TalkPlayer m_Player;
        internal readonly List<int> m_Glossaries = new List<int>();

        protected TalkTestBase()
        {
            this.m_Player = new TalkPlayer(this.m_Scene, this.m_Output);
            // Subscribes before any script line runs, so no glossary display is missed.
            this.m_Scene.TalkView.GlossaryDisplayed.Subscribe(this.m_Glossaries.Add);
            this.Run(
                @"text MID_TALK_SPEAKER 「{\name}」",
                "text MID_PERSON_0_NAME ルカ",
                "text MID_PERSON_1_NAME ミナ",
                "text MID_HELLO あい<g7>うえ</g>お\\nかき",
                "text MID_ONE あいう",
                "text MID_LONG あいうえおかきくけこさしすせそ\\nたちつてと",
                "choices CHOICE はい|いいえ|わからない");
        }

        /// <summary>
        /// スクリプトの行を順に実行し、最後の行の会話時間(秒)を返します。
        /// </summary>
        internal float Run(params string[] lines)
        {
            // Stays 0 when no lines are given; each pass overwrites it, so earlier lines'
            // durations are dropped.
            var seconds = 0.0f;
            foreach (var line in lines)
            {
                seconds = this.m_Player.Run(line);
            }

            return seconds;
        }

        /// <summary>
        /// Copies just the text field of each scene line, in order, into a new array.
        /// </summary>
        internal string[] LineTexts => this.m_Scene.LineTexts.Select(text => text.text).ToArray();
    }
}
