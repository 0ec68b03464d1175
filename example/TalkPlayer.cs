/*
 * Turns a talk script into a transcript of what a player would see and hear. Run handles comment,
 * text and choices lines itself and passes every other line to Play. Play either acts on the scene
 * directly or builds an ITalkCommand, and it returns a wait predicate. Run then steps TalkScene
 * frames until that predicate is false, pressing the keys listed after | one per second of
 * waiting. Describe turns scene state back into words, comparing it against the sound request and
 * menu counts that Play records before each command. The message log, the choice sets and the set
 * of appeared persons carry over from line to line.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Fensalix.Talk.Model;
using Fensalix.Talk.View;
using HeavisideCreations.Input;
using HeavisideCreations.Message;
using HeavisideCreations.UI.KeyHelp;
using HeavisideCreations.UI.Menu;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Fensalix.Example
{
    /// <summary>
    /// ゲームの会話プレイヤーの役: 会話スクリプトを1行ずつ読み、コマンドを会話ビューで再生し、プレイヤーに見えるものを書き出します。
    /// </summary>
    internal sealed class TalkPlayer
    {
        /// <summary>
        /// これより長く待つ行はエラーです。
        /// </summary>
        private const int c_MaxFrames = 60 * 60;

        private readonly TalkScene m_Scene;
        private readonly TextWriter m_Output;
        private readonly MessageLog m_MessageLog = new MessageLog();
        /// <summary>
        /// Choice sets by id, added or replaced by choices lines. This is the instance handed to
        /// the talk view in the constructor, and it is filled only afterwards.
        /// </summary>
        private readonly Dictionary<string, IChoiceMaster> m_ChoiceMasters = new Dictionary<string, IChoiceMaster>();
        /// <summary>
        /// Sorted person indexes from appear lines, which are never removed. Describe therefore
        /// lists only those for which the collection still returns a Character.
        /// </summary>
        private readonly SortedSet<int> m_Persons = new SortedSet<int>();
        /// <summary>
        /// Counts that Play records just before a command starts, so that Describe reports only the
        /// sounds and menus that this command added.
        /// </summary>
        private int m_SoundRequestCount;
        private int m_MenuCount;

        public TalkPlayer(TalkScene scene, TextWriter output)
        {
            this.m_Scene = scene;
            this.m_Output = output;
            this.m_Scene.TalkView.GlossaryDisplayed.Subscribe(id => this.m_Output.WriteLine($"  glossary {id}"));
            this.m_Scene.TalkView.InitializeView(this.m_Scene.Characters, this.m_ChoiceMasters);
        }

        /// <summary>
        /// 会話を終えます。
        /// </summary>
        public void Finish()
        {
            this.m_Scene.TalkView.FinalizeView();
            this.m_Output.WriteLine($"end => window {(this.m_Scene.Window.activeSelf ? "shown" : "hidden")}");
        }

        /// <summary>
        /// スクリプトの1行を実行し、かかった会話時間(秒)を返します。
        /// </summary>
        public float Run(string line)
        {
            // Null separators split on any run of whitespace. For example, "  se  click 0.5" gives
            // the words se, click and 0.5.
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith('#'))
            {
                return 0.0f;
            }

            try
            {
                // The text and choices cases only register data, so they return 0 without stepping
                // a frame or printing anything.
                switch (words[0])
                {
                    case "text":
                        // The message is everything after the first occurrence of the id. Each
                        // literal \n in it becomes a newline, except where it starts \name}, which
                        // is kept. For example, text greet Hi\nthere sets greet to Hi and there on
                        // two lines.
                        this.m_Scene.MessageManager.SetText(words[1], Regex.Replace(line.Split(words[1], 2)[1].Trim(), @"\\n(?!ame\})", "\n"));
                        return 0.0f;
                    case "choices":
                        // For example, choices yesno Yes | No stores the candidates Yes and No. A
                        // later line with the same id replaces the whole set.
                        var texts = line.Split(words[1], 2)[1].Trim().Split('|');
                        this.m_ChoiceMasters[words[1]] = new ChoiceMaster(texts.Select(text => (IChoiceCandidate)new ChoiceCandidate(text.Trim())).ToArray());
                        return 0.0f;
                }
            }
            catch (IndexOutOfRangeException)
            {
                // Only a text or choices line with no id reaches this point.
                throw new FormatException($"cannot read the line: {line}");
            }

            // This split comes after the text and choices cases because their | characters belong
            // to their content. For example, wait 3 | pause resume queues pause and then resume.
            var parts = line.Split('|', 2);
            var keys = new Queue<string>(parts.Length > 1 ? parts[1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries) : Array.Empty<string>());
            words = parts[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // The leading ! is stripped for matching the kind but stays in words[0]. Play reads it
            // there to keep a message out of the log and to pass the flag to PlayCommand.
            var kind = words[0].TrimStart('!');
            var isWaiting = this.Play(line, kind, words, out var person);

            var frames = 0;
            while (isWaiting())
            {
                // After each full second of waiting (frame 60, 120 and so on), one queued key is
                // pressed before the next frame runs. Keys still queued when the wait ends are
                // dropped.
                if (frames > 0 && frames % 60 == 0 && keys.Count > 0)
                {
                    var key = keys.Dequeue();
                    this.m_Output.WriteLine($"  {frames * TalkScene.FrameSeconds:0.00}s {this.Describe(kind, person)}; press {key}");
                    this.Press(key, line);
                }

                // A line may step at most 3600 frames (60 s). The check fires on the 3601st frame,
                // before that frame is run.
                if (++frames > c_MaxFrames)
                {
                    throw new TimeoutException($"still waiting after 60 s: {line}");
                }

                this.m_Scene.RunFrame();
            }

            // Releasing the held keys keeps a key pressed during this line from carrying into the
            // next one.
            this.m_Scene.Keyboard.ReleaseAll();
            var seconds = frames * TalkScene.FrameSeconds;
            this.m_Output.WriteLine($"{line}{Environment.NewLine}  => {this.Describe(kind, person)}; window {(this.m_Scene.Window.activeSelf ? "shown" : "hidden")}; {seconds:0.00}s");
            return seconds;
        }

        /// <summary>
        /// 行を再生し、その行が待つ間 true を返す関数を返します。
        /// </summary>
        private Func<bool> Play(string line, string kind, string[] words, out int person)
        {
            // An anim=N word may stand anywhere and is removed before arguments are counted. For
            // example, message anim=2 1 hi 0 reads the same as message 1 hi 0.
            var anim = words.FirstOrDefault(word => word.StartsWith("anim="));
            var arguments = words.Where(word => word != anim).ToArray();
            // Index 0 is the command word. A missing argument or an unparsable number becomes a
            // FormatException naming the line. Invariant culture means decimals always use a dot.
            string Word(int index) => index < arguments.Length ? arguments[index] : throw new FormatException($"missing an argument: {line}");
            int Int(int index) => int.TryParse(Word(index), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : throw new FormatException($"not a number: {line}");
            float Float(int index) => float.TryParse(Word(index), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : throw new FormatException($"not a number: {line}");

            person = -1;
            this.m_SoundRequestCount = this.m_Scene.SoundPlayer.Requests.Count;
            this.m_MenuCount = this.m_Scene.MenuParent.childCount;
            switch (kind)
            {
                case "language":
                    this.m_Scene.MessageManager.SetLanguage(Enum.Parse<LanguageCode>(Word(1)));
                    return () => false;
                case "skip":
                    // Any word other than on turns skipping off.
                    this.m_Scene.TalkView.SetSkipEnabled(Word(1) == "on");
                    return () => false;
                case "log":
                    // The log view is built from the shared message log and printed group by
                    // group. The line then keeps waiting until the Cancelled event destroys the
                    // object; otherwise it times out after 60 s.
                    var log = Object.Instantiate(this.m_Scene.MessageLogPrefab, null);
                    var view = log.GetComponent<MessageLogView>();
                    view.InitializeView(this.m_MessageLog);
                    view.Cancelled.Subscribe(_ => Object.Destroy(log));
                    var scroll = log.transform.Find("Scroll");
                    for (var i = 0; i < scroll.childCount; i++)
                    {
                        var group = scroll.GetChild(i);
                        var items = group.Find("Items");
                        // Each item joins its three line texts with / and skips empty ones. For
                        // example, Hi, there and an empty line give Hi/there.
                        var texts = Enumerable.Range(0, items.childCount).Select(j => string.Join("/", Enumerable.Range(0, 3)
                            .Select(k => items.GetChild(j).GetChild(k).GetComponent<TextMeshProUGUI>().text).Where(text => text != "")));
                        this.m_Output.WriteLine($"  group {group.Find("Name").GetComponent<TextMeshProUGUI>().text}: {string.Join(" | ", texts)}");
                    }

                    this.m_Output.WriteLine($"  {(view.IsScrollable ? "scrollable" : "not scrollable")}");
                    return () => log != null;
            }

            // Arguments are read by position. For example, appear 2 1 0.5 sets person 2 on chair 1
            // with WaitSeconds 0.5.
            ITalkCommand command = kind switch
            {
                "message" => new MessageCommand { PersonIndex = Int(1), MessageId = Word(2), WaitSeconds = Float(3) },
                "se" => new SeCommand { SeId = Word(1), WaitSeconds = Float(2) },
                "appear" => new AppearCommand { PersonIndex = Int(1), ChairIndex = Int(2), WaitSeconds = Float(3) },
                "disappear" => new DisappearCommand { PersonIndex = Int(1), WaitSeconds = Float(2) },
                "move" => new MoveCommand { PersonIndex = Int(1), PositionId = Int(2), WaitSeconds = Float(3) },
                "wait" => new WaitCommand { CommandWaitSeconds = Float(1) },
                "fadeout" => new FadeOutCommand { DurationSeconds = Float(1), WaitSeconds = Float(2) },
                "fadein" => new FadeInCommand { DurationSeconds = Float(1), WaitSeconds = Float(2) },
                "choice" => new ChoiceCommand { ChoiceId = Word(1), WaitSeconds = Float(2) },
                "disposeprops" => new DisposeBoardGamePropCommand(),
                "bgm" => new PlayBgmCommand { BgmAddress = Word(1), WaitSeconds = Float(2) },
                "showimage" => new ShowImageCommand { ImageAddress = Word(1), WaitSeconds = Float(2) },
                "startimage" => new StartImageCommand { ImageAddress = Word(1), WaitSeconds = Float(2) },
                "finishimage" => new FinishImageCommand { WaitSeconds = Float(1) },
                "fov" => new ChangeCameraFovCommand { TargetFov = Float(1), TransitionDuration = Float(2), WaitSeconds = Float(3) },
                _ => throw new FormatException($"unknown command: {line}"),
            };
            ((TalkCommand)command).AnimationIndex = anim == null ? -1 : int.Parse(anim.Substring(5), CultureInfo.InvariantCulture);
            // The person stays -1 unless an anim= word was given, so Describe appends a trigger
            // only for animated lines. Only appear lines add to m_Persons.
            person = anim == null ? -1 : command.PersonIndex;
            if (kind == "appear")
            {
                this.m_Persons.Add(command.PersonIndex);
            }

            // Message commands go into the log unless the line starts with !. The same flag is
            // what PlayCommand receives.
            if (command is IMessageCommand messageCommand && !words[0].StartsWith('!'))
            {
                this.m_MessageLog.Add(messageCommand);
            }

            this.m_Scene.TalkView.PlayCommand(command, words[0].StartsWith('!'));
            // The line lasts for as long as the talk view reports NeedsWait.
            return () => this.m_Scene.TalkView.NeedsWait;
        }

        /// <summary>
        /// pause and resume call the view without touching any keys, and 4 passes the number 4 to
        /// Keyboard.Press. Any other word must name a KeyCode; all held keys are released first, so
        /// only one named key is down at a time. An unknown name throws FormatException.
        /// </summary>
        private void Press(string key, string line)
        {
            switch (key)
            {
                case "pause":
                    this.m_Scene.TalkView.Pause();
                    break;
                case "resume":
                    this.m_Scene.TalkView.Resume();
                    break;
                case "4":
                    this.m_Scene.Keyboard.Press(4);
                    break;
                default:
                    this.m_Scene.Keyboard.ReleaseAll();
                    this.m_Scene.Keyboard.Press(Enum.TryParse<KeyCode>(key, out var keyCode) ? keyCode : throw new FormatException($"unknown key {key}: {line}"));
                    break;
            }
        }

        /// <summary>
        /// プレイヤーに見えるもの、聞こえるものを書き出します。
        /// </summary>
        private string Describe(string kind, int person)
        {
            // Picks the scene state that the kind affects. For example, after se click 0 it lists
            // only the sound requests made since Play's count was taken. Kinds with no case, such
            // as wait, just echo the kind.
            var seen = kind switch
            {
                "message" => $"name {this.m_Scene.NameText.text} ({this.m_Scene.NameText.font.name}, {this.m_Scene.NameText.fontSharedMaterial.name}); text {string.Join(" / ", this.m_Scene.LineTexts.Select(text => text.text))}; smartphone {(this.m_Scene.TalkView.CanOpenSmartPhone ? "can open" : "cannot open")}",
                "skip" => $"skip key help {(this.m_Scene.SkipKeyHelp.activeSelf ? "shown" : "hidden")}",
                "se" or "bgm" => $"sound {string.Join(", ", this.m_Scene.SoundPlayer.Requests.Skip(this.m_SoundRequestCount))}",
                "appear" or "disappear" or "move" => $"on stage {string.Join(", ", this.m_Persons.Select(this.m_Scene.Characters.GetCharacterFromIndex).OfType<Character.Character>().Select(character => $"{character.gameObject.name} at {character.Position.Name}"))}",
                "fadeout" or "fadein" => $"fader {(this.m_Scene.Fader.gameObject.activeSelf ? "active" : "inactive")} alpha {this.m_Scene.Fader.Alpha:0.00}",
                "choice" => this.DescribeMenu(),
                "disposeprops" => $"cards {this.m_Scene.Cards.transform.childCount}, chips {this.m_Scene.Chips.transform.childCount}",
                "showimage" or "startimage" or "finishimage" => Object.FindObjectsOfType<SmartPhoneImageView>().Select(image => $"image open, key help {string.Join(", ", ((KeyHelpListView)image.KeyHelpListView).Shown.Select(help => $"{help.MessageId} [{string.Join(" ", help.Keys)}]"))}").FirstOrDefault() ?? "image closed",
                "fov" => $"FOV {this.m_Scene.Camera.Fov:0.0}",
                "log" => Object.FindObjectsOfType<MessageLogView>().Select(view => $"scroll {((RectTransform)view.transform.Find("Scroll")).anchoredPosition.y:0}").FirstOrDefault() ?? "closed",
                "language" => $"language {this.m_Scene.MessageManager.Language.Value}",
                _ => kind,
            };
            // A person with no character yields an empty trigger text.
            return person < 0 ? seen : $"{seen}; trigger {this.m_Scene.Characters.GetCharacterFromIndex(person)?.Animator.LastTrigger}";
        }

        private string DescribeMenu()
        {
            var count = this.m_Scene.MenuParent.childCount;
            // A menu counts only if it was added under MenuParent since Play's count was taken,
            // and the last child is read. For example, 1 child before and 2 now reads child 1. A
            // negative DecidedIndex prints as none.
            var menu = count > this.m_MenuCount ? this.m_Scene.MenuParent.GetChild(count - 1).GetComponent<ListMenu>() : null;
            return menu == null
                ? "no menu"
                : $"menu {string.Join(", ", menu.Items)}; cursor {menu.Items[menu.CursorIndex]}; decided {(menu.DecidedIndex < 0 ? "none" : menu.Items[menu.DecidedIndex])}";
        }
    }
}
