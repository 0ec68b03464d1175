/*
 * Plays one script per job through Run from TalkTestBase, then checks what the play leaves in the
 * scene and the seconds Run returns. A line names a command and its arguments. Text after a bar
 * lists the inputs given during play: key names or codes, or pause and resume. A leading ! asks
 * for immediate play, and anim= adds an animation index. Several tests call Run more than once and
 * rely on the scene keeping its characters and texts between calls.
 */
using Fensalix.Talk.View;
using HeavisideCreations.UI.Menu;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Fensalix.Tests
{
    /// <summary>
    /// 仕事ごとに1つ、例のプログラムと同じ行を会話シーンで再生します。
    /// </summary>
    public class JobTests : TalkTestBase
    {
        [Fact]
        public void Message_TypesTheNameAndLinesRaisesTheGlossaryAndHidesAfterTheWait()
        {
            // Person 0 should be named 「ルカ」 in the Japanese font. The message fills two of the
            // three line texts and clears the third. It colours the glossary span, raises glossary
            // 7, and the window is hidden once play ends.
            var seconds = this.Run("message 0 MID_HELLO 1");

            Assert.Equal("「ルカ」", this.m_Scene.NameText.text);
            Assert.Equal(new[] { "あい<color=#D70035>うえ</color>お", "かき", "" }, this.LineTexts);
            Assert.Equal(new[] { 7 }, this.m_Glossaries);
            Assert.Equal("JapaneseFont", this.m_Scene.NameText.font.name);
            Assert.False(this.m_Scene.Window.activeSelf);
            Assert.InRange(seconds, 1.9f, 2.0f);

            // The C# string hands the script escape \n to the text command. Two in a row must
            // leave an empty middle line, not be merged.
            this.Run("text MID_GAP あ\\n\\nい", "message 0 MID_GAP 0");
            Assert.Equal(new[] { "あ", "", "い" }, this.LineTexts);
        }

        [Fact]
        public void Skip_KeyShowsTheWholeTextThenWaitsForOneMorePress()
        {
            // With skip on, the first press of key 4 shows all fifteen characters of the first
            // line at once. The second press ends the wait that skip adds, and a decide sound is
            // requested.
            var seconds = this.Run("skip on", "message 0 MID_LONG 0 | 4 4");

            Assert.True(this.m_Scene.SkipKeyHelp.activeSelf);
            Assert.Equal(new[] { "あいうえおかきくけこさしすせそ", "たちつてと", "" }, this.LineTexts);
            Assert.Contains("decide SE", this.m_Scene.SoundPlayer.Requests);
            Assert.InRange(seconds, 2.0f, 2.05f);
        }

        [Fact]
        public void Se_PlaysTheSeThenWaits()
        {
            // The number is the wait after the sound, and the request carries no fade and no loop.
            Assert.InRange(this.Run("se SE_CARD 0.5"), 0.5f, 0.52f);
            Assert.Equal(new[] { "SE SE_CARD fade 0 loop False" }, this.m_Scene.SoundPlayer.Requests);
        }

        [Fact]
        public void Appear_PutsThePersonOnTheChair()
        {
            // The second argument picks the chair, so 2 seats person 1 on Chair2.
            Assert.InRange(this.Run("appear 1 2 0.5"), 0.5f, 0.52f);
            Assert.Equal("Chair2", ((Character.Character)this.m_Scene.Characters.GetCharacterFromIndex(1)).Position.Name);
        }

        [Fact]
        public void Disappear_RemovesTheCharacter()
        {
            this.Run("appear 1 2 0");
            // The character is taken before disappear so the test can check that its object is
            // destroyed, not only that the lookup returns null.
            var character = (Character.Character)this.m_Scene.Characters.GetCharacterFromIndex(1);

            Assert.Equal(0.0f, this.Run("disappear 1 0"));
            Assert.Null(this.m_Scene.Characters.GetCharacterFromIndex(1));
            Assert.True(character == null);
        }

        [Fact]
        public void Move_MovesAPersonOnStageOnly()
        {
            // Move takes positions rather than chairs, so 3 gives Position3. Moving person 1, who
            // never appeared, should neither add them nor throw.
            this.Run("appear 0 1 0", "move 0 3 0", "move 1 4 0");

            Assert.Equal("Position3", ((Character.Character)this.m_Scene.Characters.GetCharacterFromIndex(0)).Position.Name);
            Assert.Null(this.m_Scene.Characters.GetCharacterFromIndex(1));
        }

        [Fact]
        public void Wait_WaitsTheSeconds()
        {
            Assert.InRange(this.Run("wait 1"), 1.0f, 1.01f);
        }

        [Fact]
        public void Fade_OutRaisesTheAlphaAndInLowersItAndDisablesTheFader()
        {
            // The two numbers add up, 1 plus 0.5 giving about 1.5 seconds. Afterwards the fader
            // stays active at full alpha, while fadein leaves it at zero and inactive.
            Assert.InRange(this.Run("fadeout 1 0.5"), 1.5f, 1.52f);
            Assert.True(this.m_Scene.Fader.gameObject.activeSelf);
            Assert.Equal(1.0f, this.m_Scene.Fader.Alpha);

            this.Run("fadein 0.5 0");
            Assert.False(this.m_Scene.Fader.gameObject.activeSelf);
            Assert.Equal(0.0f, this.m_Scene.Fader.Alpha);
        }

        [Fact]
        public void Choice_EntersTheCandidatesAndEndsWithTheDecision()
        {
            // The menu opens on item 0. DownArrow moves the ListMenu cursor to 1 of the three
            // items, key 4 decides it, and Exit then deactivates the menu.
            var seconds = this.Run("choice CHOICE 0 | DownArrow 4");

            var menu = this.m_Scene.MenuParent.GetChild(0).GetComponent<ListMenu>();
            Assert.Equal(new[] { "はい", "いいえ", "わからない" }, menu.Items);
            Assert.Equal(1, menu.DecidedIndex);
            Assert.False(menu.gameObject.activeSelf);
            Assert.InRange(seconds, 2.0f, 2.02f);
        }

        [Fact]
        public void DisposeProps_ClearsCardsAndChips()
        {
            this.Run("disposeprops");

            Assert.Equal(0, this.m_Scene.Cards.transform.childCount);
            Assert.Equal(0, this.m_Scene.Chips.transform.childCount);
        }

        [Fact]
        public void Bgm_PlaysWithAOneSecondFade()
        {
            // The single number is both the fade in the BGM request and the seconds the command
            // takes.
            Assert.InRange(this.Run("bgm BGM_TABLE 1"), 1.0f, 1.02f);
            Assert.Equal(new[] { "BGM BGM_TABLE fade 1" }, this.m_Scene.SoundPlayer.Requests);
        }

        [Fact]
        public void ShowImage_OpensShowsTheKeyHelpAndClosesOnTheKey()
        {
            // The play opens the image, shows key help for MID_SYSTEM_PROCEED on key 4, waits for
            // that press and then removes the view.
            var seconds = this.Run("showimage SmartPhone/Image 0 | 4");

            Assert.Contains("image open, key help MID_SYSTEM_PROCEED [4]; press 4", this.m_Output.ToString());
            Assert.Empty(Object.FindObjectsOfType<SmartPhoneImageView>());
            Assert.InRange(seconds, 1.5f, 1.55f);

            // startimage leaves one view open without waiting for a key, and finishimage 0 removes
            // it.
            this.Run("startimage SmartPhone/Image 0");
            Assert.Single(Object.FindObjectsOfType<SmartPhoneImageView>());
            this.Run("finishimage 0");
            Assert.Empty(Object.FindObjectsOfType<SmartPhoneImageView>());
        }

        [Fact]
        public void Fov_ChangesTheCameraOverTheDuration()
        {
            Assert.InRange(this.Run("fov 40 1 0"), 1.0f, 1.02f);
            Assert.Equal(40.0f, this.m_Scene.Camera.Fov);
        }

        [Fact]
        public void Animation_SetsTheTriggerOfThePerson()
        {
            // anim=3 should set SwingArm on the person the move names, person 1 here.
            this.Run("appear 1 0 0", "move 1 2 0 anim=3");
            Assert.Equal("SwingArm", this.m_Scene.Characters.GetCharacterFromIndex(1).Animator.LastTrigger);
        }

        [Fact]
        public void Immediate_TakesTheEndStateAtOnce()
        {
            // The ! prefix drops the 1-second duration, so no time passes and the person is
            // already on Chair1.
            Assert.Equal(0.0f, this.Run("!appear 0 1 1"));
            Assert.Equal("Chair1", ((Character.Character)this.m_Scene.Characters.GetCharacterFromIndex(0)).Position.Name);
        }

        [Fact]
        public void Pause_AddsThePausedSpan()
        {
            // The run should last about a second longer than the 2-second wait, because the paused
            // span does not count toward it.
            Assert.InRange(this.Run("wait 2 | pause resume"), 3.0f, 3.02f);
        }

        [Fact]
        public void Window_IsHiddenByOtherCommandsAndByTheEnd()
        {
            // With a final 0 the window stays up after the message. The next command, or Finish on
            // the player, is what hides it.
            this.Run("message 0 MID_ONE 0");
            Assert.True(this.m_Scene.Window.activeSelf);
            this.Run("wait 0.1");
            Assert.False(this.m_Scene.Window.activeSelf);

            this.Run("message 0 MID_ONE 0");
            this.m_Player.Finish();
            Assert.False(this.m_Scene.Window.activeSelf);
        }

        [Fact]
        public void Log_ShowsTheGroupsNewestFirstScrollsAndClosesOnEscape()
        {
            // Person 1's group comes first because groups run newest first. Person 0's two earlier
            // messages share one group in the order they were played. Lines join with / and
            // messages with |, and Escape closes the log and shows the window again.
            this.Run("message 0 MID_HELLO 0", "message 0 MID_ONE 0", "message 1 MID_HELLO 0", "log | UpArrow Escape");

            var output = this.m_Output.ToString();
            Assert.Contains("  group 「ミナ」: あいうえお/かき" + Environment.NewLine + "  group 「ルカ」: あいうえお/かき | あいう", output);
            Assert.Contains("scrollable", output);
            Assert.Contains("2.00s scroll -", output);
            Assert.EndsWith("=> closed; window shown; 2.02s" + Environment.NewLine, output);
        }

        [Fact]
        public void Language_SwitchesTheTextTheSpeedAndTheFont()
        {
            // MID_ONE is あいう in Japanese and abc here, three characters either way, so the shorter
            // English time comes from the speed alone. The verbatim string keeps {\name} as
            // written.
            var japanese = this.Run("message 0 MID_ONE 0");
            this.Run("language English", "text MID_ONE abc", @"text MID_TALK_SPEAKER [{\name}]", "text MID_PERSON_0_NAME Luka");

            var english = this.Run("message 0 MID_ONE 0");

            Assert.Equal("abc", this.LineTexts[0]);
            Assert.Equal("[Luka]", this.m_Scene.NameText.text);
            Assert.Equal("EnglishFont", this.m_Scene.NameText.font.name);
            Assert.True(english < japanese);
        }
    }
}
