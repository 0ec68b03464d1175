/*
 * Checks the rules the jobs rest on: timed typing in PlayTextState and its state machine,
 * immediate play and animation triggers, grouping and scrolling of the message log, pausing, and
 * the script's error paths. The typing tests drive the model directly against text views over the
 * scene's line texts, stepping Update with chosen seconds so each timing edge can be hit. The
 * other tests go through Run, or through RunFrame one frame at a time via Hold and Frames.
 */
using Fensalix.Talk.Model;
using Fensalix.Talk.View;
using HeavisideCreations.Graphics;
using HeavisideCreations.Input;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Fensalix.Tests
{
    /// <summary>
    /// 仕事が拠って立つ規則、分岐、エラーの道筋を確かめます。
    /// </summary>
    public class RuleTests : TalkTestBase
    {
        /// <summary>
        /// A fresh array is built at each read, one view per scene line text, so every state writes
        /// into the texts that LineTexts reads back.
        /// </summary>
        private ITextView[] Views => this.m_Scene.LineTexts.Select(text => ViewFactory.CreateTextView(text.gameObject)).ToArray();

        [Fact]
        public void PlayTextState_ColoursTheGlossaryRaisesItAtTheEndTagKeepsSpritesWholeAndMovesToTheNextLine()
        {
            var ids = new List<int>();
            // <g3>…</g> should show as a colour tag around い. Glossary 3 is raised only when the
            // closing tag is reached.
            var state = new PlayTextState(new[] { "あ<g3>い</g>", "<sprite=1>う" }, 1.0f, this.Views);
            state.GlossaryDisplayed.Subscribe(ids.Add);

            // Steps of 0, 0.08 and 0 seconds bring out あ and い but not the end tag, so the colour
            // is still open and no id has been raised.
            foreach (var seconds in new[] { 0.0f, 0.08f, 0.0f })
            {
                state.Update(seconds);
            }

            Assert.Equal("あ<color=#D70035>い", this.LineTexts[0]);
            Assert.Empty(ids);
            // One more 0.08 s reaches </g>: the colour closes, 3 is raised, and the second line
            // has not begun.
            state.Update(0.08f);
            Assert.Equal(new[] { "あ<color=#D70035>い</color>", "" }, this.LineTexts[..2]);
            Assert.Equal(new[] { 3 }, ids);
            // Moving to the next line takes 0.5 s, so 0.49 s shows nothing. The next 0.01 s shows
            // <sprite=1> whole, in one step, and 0.08 s more adds う and finishes.
            state.Update(0.49f);
            Assert.Equal("", this.LineTexts[1]);
            state.Update(0.01f);
            Assert.Equal("<sprite=1>", this.LineTexts[1]);
            state.Update(0.08f);
            Assert.Equal("<sprite=1>う", this.LineTexts[1]);
            Assert.True(state.IsFinished);
        }

        [Fact]
        public void PlayTextState_WaitsLongerAfterPunctuationAndTheFullWidthSpace()
        {
            var state = new PlayTextState(new[] { "、。\u3000あ" }, 1.0f, this.Views);
            state.Update(0.0f);
            // 、, 。 and the full-width space each hold the next character back about 0.3 s instead
            // of 0.08 s: 0.29 s is not enough and 0.31 s is.
            foreach (var expected in new[] { "、。", "、。\u3000", "、。\u3000あ" })
            {
                state.Update(0.29f);
                Assert.NotEqual(expected, this.LineTexts[0]);
                state.Update(0.02f);
                Assert.Equal(expected, this.LineTexts[0]);
            }
        }

        [Fact]
        public void PlayTextState_TriggerButtonShowsEverythingAtOnce()
        {
            var ids = new List<int>();
            var state = new PlayTextState(new[] { "あい", "<g5>う</g>え" }, 1.0f, this.Views);
            state.GlossaryDisplayed.Subscribe(ids.Add);
            state.Update(0.0f);

            // One press should write every line in full, raise glossary 5 on the way, clear the
            // unused third line and finish.
            state.TriggerButton();

            Assert.Equal(new[] { "あい", "<color=#D70035>う</color>え", "" }, this.LineTexts);
            Assert.Equal(new[] { 5 }, ids);
            Assert.True(state.IsFinished);

            // An empty first line must not stop the press from filling the second.
            var empty = new PlayTextState(new[] { "", "か" }, 1.0f, this.Views);
            empty.TriggerButton();
            Assert.Equal(new[] { "", "か" }, this.LineTexts[..2]);
        }

        [Fact]
        public void PlayTextState_DisplayTextAndTotalDuration()
        {
            Assert.Equal(new[] { "あい", "う" }, PlayTextState.GetDisplayText(new[] { "あ<g12>い</g>", "う" }));
            // The 0.08, 0.3 and 0.5 terms are the character, punctuation and next-line steps timed
            // above; 0.2 is added once.
            Assert.Equal(0.2f + 0.08f + 0.3f + 0.5f + 0.08f, PlayTextState.GetTotalDuration(new[] { "あ、", "い" }), 4);
        }

        [Fact]
        public void PlayTextStateMachine_WaitsForAPressAfterTheTextOnlyWithSkipOn()
        {
            // With skip off, two zero-second updates finish the machine. With skip on, it waits
            // for TriggerButton and one more update.
            foreach (var isSkipEnabled in new[] { false, true })
            {
                var machine = new PlayTextStateMachine(new[] { "あ" }, 1.0f, this.Views, isSkipEnabled);
                machine.Update(0.0f);
                machine.Update(0.0f);
                Assert.Equal(!isSkipEnabled, machine.IsFinished);
            }

            var waiting = new PlayTextStateMachine(new[] { "あ" }, 1.0f, this.Views, true);
            waiting.Update(0.0f);
            waiting.Update(0.0f);
            waiting.TriggerButton();
            waiting.Update(0.0f);
            Assert.True(waiting.IsFinished);
        }

        [Fact]
        public void TalkView_ImmediatePlaySkipsTheTimedCommandsAndAppliesTheRestWithNoWait()
        {
            this.Run("appear 1 0 0", "message 0 MID_ONE 0");
            // The message, se, wait, choice and image commands should leave no trace. Appear,
            // move, disappear, fadeout, fov and disposeprops jump to their end state, and bgm
            // plays with its fade forced to 0.
            var seconds = new[]
            {
                "!message 0 MID_HELLO 1", "!se SE_CARD 1", "!wait 3", "!choice CHOICE 1", "!showimage SmartPhone/Image 1",
                "!startimage SmartPhone/Image 1", "!appear 0 2 1", "!move 0 4 1", "!disappear 1 1", "!fadeout 1 1",
                "!bgm BGM_NIGHT 1", "!fov 30 1 1", "!disposeprops",
            }.Sum(line => this.Run(line));

            Assert.Equal(0.0f, seconds);
            Assert.False(this.m_Scene.Window.activeSelf);
            // The texts still hold MID_ONE from the earlier timed message; the immediate one did
            // not replace them.
            Assert.Equal(new[] { "あいう", "", "" }, this.LineTexts);
            Assert.Equal(new[] { "BGM BGM_NIGHT fade 0" }, this.m_Scene.SoundPlayer.Requests);
            Assert.Equal(0, this.m_Scene.MenuParent.childCount);
            Assert.Empty(Object.FindObjectsOfType<SmartPhoneImageView>());
            Assert.Equal("Position4", ((Character.Character)this.m_Scene.Characters.GetCharacterFromIndex(0)).Position.Name);
            Assert.Null(this.m_Scene.Characters.GetCharacterFromIndex(1));
            Assert.Equal((true, 1.0f), (this.m_Scene.Fader.gameObject.activeSelf, this.m_Scene.Fader.Alpha));
            Assert.Equal(30.0f, this.m_Scene.Camera.Fov);
            Assert.Equal(0, this.m_Scene.Cards.transform.childCount);

            this.Run("!fadein 1 1");
            Assert.Equal((false, 0.0f), (this.m_Scene.Fader.gameObject.activeSelf, this.m_Scene.Fader.Alpha));
        }

        [Fact]
        public void TalkView_AnimationTriggersByIndexAndNotWhenImmediate()
        {
            this.Run("appear 0 0 0", "wait 0 anim=2");
            var animator = this.m_Scene.Characters.GetCharacterFromIndex(0).Animator;
            Assert.Equal("Grip", animator.LastTrigger);

            // anim=11 sets TurnRight. The immediate line's anim=5 must not fire, so TurnRight
            // stays.
            this.Run("wait 0 anim=11", "!wait 0 anim=5");
            Assert.Equal("TurnRight", animator.LastTrigger);
        }

        [Fact]
        public void MessageLog_GroupsRunsOfOneSpeakerNewestFirst()
        {
            var view = this.OpenLog((0, "MID_ONE"), (0, "MID_HELLO"), (1, "MID_ONE"), (0, "MID_ONE"));

            var scroll = view.transform.Find("Scroll");
            var groups = Enumerable.Range(0, scroll.childCount).Select(scroll.GetChild)
                .Select(group => (group.Find("Name").GetComponent<TMPro.TextMeshProUGUI>().text, group.Find("Items").childCount));
            // Newest first, the four messages give person 0 with one message, person 1 with one,
            // then person 0 with the first two. Only adjacent messages of one speaker share a
            // group.
            Assert.Equal(new[] { ("「ルカ」", 1), ("「ミナ」", 1), ("「ルカ」", 2) }, groups);
        }

        [Fact]
        public void MessageLog_ScrollsWithinItsBoundsOnlyWhenTheLogIsLongerThanTheView()
        {
            var shortView = this.OpenLog((0, "MID_ONE"));
            Assert.False(shortView.IsScrollable);
            Assert.False(shortView.transform.Find("ScrollBar").gameObject.activeSelf);
            Object.Destroy(shortView.gameObject);

            var view = this.OpenLog((0, "MID_HELLO"), (1, "MID_HELLO"), (0, "MID_HELLO"));
            var scroll = (RectTransform)view.transform.Find("Scroll");
            var thumb = (RectTransform)view.transform.Find("ScrollBar").Find("Thumb");
            Assert.True(view.IsScrollable);
            // The checks below treat the bar as 200 units tall, with the thumb between 1 and 199
            // units high.
            Assert.InRange(thumb.sizeDelta.y, 1.0f, 199.0f);

            this.Hold(KeyCode.DownArrow, 10);
            Assert.Equal(0.0f, scroll.anchoredPosition.y);
            // 120 frames of UpArrow are taken as enough to reach the far end, where the thumb sits
            // at 200 minus its height. Ten more frames must not move the scroll, and that end lies
            // below zero.
            this.Hold(KeyCode.UpArrow, 120);
            Assert.Equal(200.0f - thumb.sizeDelta.y, thumb.anchoredPosition.y, 3);
            var bottom = scroll.anchoredPosition.y;
            this.Hold(KeyCode.UpArrow, 10);
            Assert.Equal(bottom, scroll.anchoredPosition.y);
            Assert.True(bottom < 0.0f);

            var cancelled = false;
            view.Cancelled.Subscribe(_ => cancelled = true);
            this.Hold(KeyCode.Escape, 1);
            Assert.True(cancelled);
        }

        [Fact]
        public void Pause_HoldsTypingVoiceAndFadeUntilResumed()
        {
            // The text must stay put through 60 paused frames and change within 10 frames of
            // Resume. The voice is paused and resumed once each.
            this.m_Scene.TalkView.PlayCommand(new MessageCommand { MessageId = "MID_LONG" }, false);
            this.Frames(10);
            var text = this.LineTexts[0];
            this.m_Scene.TalkView.Pause();
            this.Frames(60);
            Assert.Equal(text, this.LineTexts[0]);
            this.m_Scene.TalkView.Resume();
            this.Frames(10);
            Assert.NotEqual(text, this.LineTexts[0]);
            Assert.Equal(new[] { "pause voice", "resume voice" }, this.m_Scene.SoundPlayer.Requests);

            // Alpha near 0.5 counts on 30 of the scene's frames being half of the one-second fade.
            // It should hold there while paused and reach 1 after 30 more frames, leaving nothing
            // to wait for.
            this.m_Scene.TalkView.PlayCommand(new FadeOutCommand { DurationSeconds = 1.0f }, false);
            this.Frames(30);
            this.m_Scene.TalkView.Pause();
            this.Frames(60);
            Assert.Equal(0.5f, this.m_Scene.Fader.Alpha, 2);
            this.m_Scene.TalkView.Resume();
            this.Frames(30);
            Assert.Equal(1.0f, this.m_Scene.Fader.Alpha);
            Assert.False(this.m_Scene.TalkView.NeedsWait);
        }

        [Fact]
        public void UnknownChoiceSecondImageAndFinishWithNoImageDoNothing()
        {
            Assert.Equal(0.0f, this.Run("choice NOPE 1"));
            Assert.Equal(0, this.m_Scene.MenuParent.childCount);

            // finishimage with no image open does nothing. After startimage, showimage returns at
            // once and opens no second view.
            Assert.Equal(0.0f, this.Run("finishimage 1"));
            this.Run("startimage SmartPhone/Image 0");
            Assert.Equal(0.0f, this.Run("showimage SmartPhone/Image 1"));
            Assert.Single(Object.FindObjectsOfType<SmartPhoneImageView>());
        }

        [Fact]
        public void Script_StopsOnAnUnknownCommandAMissingNumberOrATalkThatNeverEnds()
        {
            // An unknown command or a missing number is a format error naming it. showimage with
            // no key after a bar never ends, so Run gives up with a TimeoutException naming it.
            Assert.Contains("jump 1", Assert.Throws<FormatException>(() => this.Run("jump 1")).Message);
            Assert.Contains("wait", Assert.Throws<FormatException>(() => this.Run("wait")).Message);
            Assert.Contains("showimage", Assert.Throws<TimeoutException>(() => this.Run("showimage SmartPhone/Image 0")).Message);
        }

        private MessageLogView OpenLog(params (int Person, string MessageId)[] messages)
        {
            // A fresh MessageLog keeps the view independent of messages played through Run.
            var log = new MessageLog();
            foreach (var message in messages)
            {
                log.Add(new MessageCommand { PersonIndex = message.Person, MessageId = message.MessageId });
            }

            var view = Object.Instantiate(this.m_Scene.MessageLogPrefab, null).GetComponent<MessageLogView>();
            view.InitializeView(log);
            return view;
        }

        private void Hold(KeyCode key, int frames)
        {
            // One more frame runs after ReleaseAll, so every hold ends with a frame in which no
            // key is down.
            this.m_Scene.Keyboard.Press(key);
            this.Frames(frames);
            this.m_Scene.Keyboard.ReleaseAll();
            this.Frames(1);
        }

        private void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                this.m_Scene.RunFrame();
            }
        }
    }
}
