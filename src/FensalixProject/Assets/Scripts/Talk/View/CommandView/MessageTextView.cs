/*
 * Displays a talk message: the speaker's name in a font chosen by language and person, and the
 * message lines revealed letter by letter into a fixed set of text components. StartText fills in
 * the name and splits the text on newlines. It can also turn a fixed duration into a speed factor,
 * then hands the lines to a state machine that this behaviour advances on each unpaused frame. The
 * returned task completes when the machine finishes, when the token is cancelled, or when Hide is
 * called. ForceShow asks the machine to reveal everything at once. PlayTextState holds the reveal
 * logic, turning glossary markup into colour tags and reporting each glossary id when its closing
 * tag is reached.
 */
using System;
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Graphics;
using HeavisideCreations.Message;
using HeavisideCreations.Sound;
using HeavisideCreations.Time;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Fensalix.Talk.View
{
    internal class MessageTextView : PausableBehaviour
    {
        [SerializeField] private TextMeshProUGUI m_NameTextComponent;
        [SerializeField] private NameFontSwitcher m_NameFontSwitcher;
        [SerializeField] private TextMeshProUGUI[] m_TextComponentList;

        /// <summary>
        /// Forwards glossary ids from each playback's state machine to outside subscribers; it
        /// outlives every playback.
        /// </summary>
        private Subject<int> m_GlossaryDisplayed = new Subject<int>();
        public IObservable<int> GlossaryDisplayed => m_GlossaryDisplayed;

        /// <summary>
        /// Filled asynchronously once the service resolves, so it may still be null when ForceShow
        /// runs, in which case the sound is skipped.
        /// </summary>
        private IMenuSoundPlayer _menuSoundPlayer;

        /// <summary>
        /// Lets the first Start hide the object, unless StartText already ran and cleared the flag,
        /// in which case the shown text stays visible.
        /// </summary>
        private bool m_isFirstStart = true;

        private void Awake()
        {
            ServiceLocator.ResolveAsync<IMenuSoundPlayer>().Subscribe((player) =>
            {
                _menuSoundPlayer = player;
            }).AddTo(this);
        }

        private void Start()
        {
            if (m_isFirstStart)
            {
                gameObject.SetActive(false);
                m_isFirstStart = false;
            }
        }

        public void Hide()
        {
            // Completes any pending StartText task and drops its subscriptions before the object
            // is deactivated.
            FinishUpdate();
            
            gameObject.SetActive(false);
        }

        public UniTask StartText(int personIndex, string text, bool isSkipEnabled, float fixedDuration = -1,
            CancellationToken cancellationToken = default)
        {
            if (m_isFirstStart)
            {
                m_isFirstStart = false;
            }

            gameObject.SetActive(true);

            var manager = ServiceLocator.Resolve<IMessageManager>();
            // The speaker line is a message template whose {\name} placeholder is replaced with
            // the person's name message.
            m_NameTextComponent.text = manager.Get("MID_TALK_SPEAKER")
                .Replace(@"{\name}", manager.Get($"MID_PERSON_{personIndex}_NAME"));
            m_NameFontSwitcher.SetPersonIndex(personIndex);

            // All components are cleared first, so lines from a longer previous message do not
            // remain.
            foreach (var component in m_TextComponentList)
            {
                component.text = "";
            }

            var lines = text.Split('\n');
            var time = 1f;

            // A positive fixedDuration turns the natural reveal time into a speed factor: a
            // natural total of 2 s with fixedDuration 1 s gives 2, which PlayTextState multiplies
            // into elapsed time; zero or a negative value keeps the factor at 1.
            if (fixedDuration > 0)
            {
                time = PlayTextState.GetTotalDuration(lines) / fixedDuration;
            }

            return PlayText(lines, time, isSkipEnabled, cancellationToken);
        }

        private UniTask PlayText(string[] lines, float timeScale, bool isSkipEnabled,
            CancellationToken cancellationToken = default)
        {
            // A fresh collection for each playback; FinishUpdate disposes it, which ends both the
            // glossary forwarding and the per-frame update.
            m_Disposables = new CompositeDisposable();
            var completionSource = new UniTaskCompletionSource();

            var stateMachine = new PlayTextStateMachine(lines,
                timeScale,
                m_TextComponentList
                    .Select(component => ViewFactory.CreateTextView(component.gameObject))
                    .ToArray(),
                isSkipEnabled);
            // Stored so that ForceShow can reach this playback's machine; FinishUpdate clears it
            // again.
            m_Triggerable = stateMachine;
            stateMachine.GlossaryDisplayed.Subscribe(m_GlossaryDisplayed).AddTo(m_Disposables);

            this.UpdateAsObservable().Subscribe(_ =>
            {
                // Cancellation is polled every frame and ends the playback through FinishUpdate,
                // which completes the task normally rather than as cancelled.
                if (cancellationToken.IsCancellationRequested)
                {
                    FinishUpdate();
                    return;
                }

                // While paused, the machine receives no time, so the reveal resumes where it
                // stopped.
                if (IsPausing.Value)
                {
                    return;
                }

                stateMachine.Update(Time.deltaTime);

                if (stateMachine.IsFinished)
                {
                    FinishUpdate();
                }
            }).AddTo(m_Disposables);

            m_CompletionSource = completionSource;

            return completionSource.Task;
        }

        private void FinishUpdate()
        {
            // Fields are cleared before the task completes, and only the local copy is disposed
            // afterwards, so a continuation that starts a new playback during TrySetResult keeps
            // its new subscriptions. TrySetResult does nothing on a source that has already
            // completed, so a second call, such as Hide after the text has finished, finds only
            // nulls.
            var disposables = m_Disposables;
            m_Disposables = null;
            m_Triggerable = null;
            m_CompletionSource?.TrySetResult();
            disposables?.Dispose();
        }

        private UniTaskCompletionSource m_CompletionSource = null;
        private CompositeDisposable m_Disposables = null;
        
        private PlayTextStateMachine.ITriggerableState m_Triggerable = null;

        /// <summary>
        /// Does nothing when no playback is running; otherwise it plays the decide sound and lets
        /// the machine reveal the remaining text.
        /// </summary>
        public void ForceShow()
        {
            if (m_Triggerable != null)
            {
                _menuSoundPlayer?.PlayDecideSe();
                m_Triggerable.TriggerButton();
            }
        }
    }

    /// <summary>
    /// Swaps the name text's font and material whenever the language changes or a new speaker is
    /// set.
    /// </summary>
    internal sealed class NameFontSwitcher : MonoBehaviourEx
    {
        [SerializeField] private TextMeshProUGUI m_Text = null;
        [SerializeField] private LanguageSet[] m_Languages = null;

        /// <summary>
        /// Starts at 0, so a language change before any SetPersonIndex uses the first person's
        /// material.
        /// </summary>
        private int m_PersonIndex = 0;

        private IMessageManager m_MessageManager;

        [Serializable]
        private class LanguageSet
        {
            [SerializeField] private Material[] m_Materials = null;
            public Material[] Materials => m_Materials;
            [SerializeField] private TMP_FontAsset m_Font = default;
            public TMP_FontAsset Font => m_Font;
        };

        private void Awake()
        {
            m_MessageManager = ServiceLocator.Resolve<IMessageManager>();

            m_MessageManager.Language
                .Subscribe(Refresh)
                .AddTo(this);
        }

        private void Refresh(LanguageCode language)
        {
            // The language code's integer value indexes m_Languages and the person index indexes
            // that set's materials, so both arrays need an entry for every value that reaches here
            // or the lookup throws.
            var index = (int) language;
            var set = m_Languages[index];
            m_Text.fontSharedMaterial = set.Materials[m_PersonIndex];
            m_Text.font = set.Font;
        }

        public void SetPersonIndex(int personIndex)
        {
            m_PersonIndex = personIndex;
            Refresh(m_MessageManager.Language.Value);
        }
    }

    /// <summary>
    /// A single reveal state for a list of lines: each step adds one letter or tag to a buffer and
    /// pushes the buffer to the current line's view, with waits taken from a per-language profile
    /// and scaled by a time factor.
    /// </summary>
    internal class PlayTextState : HeavisideCreations.StateMachine.PausableStateBase
        , PlayTextStateMachine.ITriggerableState
    {
        /// <summary>
        /// Glossary markup of the form &lt;gN&gt;...&lt;/g&gt; is replaced in the output by these
        /// colour tags.
        /// </summary>
        private const string c_GlossaryStyleStart = "<color=#D70035>";

        private const string c_GlossaryStyleEnd = "</color>";

        /// <summary>
        /// Text of the current line revealed so far, including any tags copied in; it is cleared
        /// when moving to the next line.
        /// </summary>
        private StringBuilder m_LineStringBuilder = new StringBuilder();
        /// <summary>
        /// m_Tick counts scaled seconds since the last step, and m_WaitDuration is the pause owed
        /// before the next one; both start at 0, so the first letter appears on the first update.
        /// </summary>
        private float m_Tick = 0;
        private float m_WaitDuration = 0;

        private int m_LineIndex = 0;
        private int m_LetterIndex = 0;
        /// <summary>
        /// Id of the most recent opening glossary tag, reported when its closing tag is reached.
        /// </summary>
        private int m_GlossaryId = 0;

        private readonly IReadOnlyList<string> m_TextLines;
        private readonly float m_TimeScale;
        private readonly IReadOnlyList<ITextView> m_LineTextViews;
        private readonly WaitProfile m_UsingProfile;

        private Subject<int> m_GlossaryDisplayed = new Subject<int>();
        public IObservable<int> GlossaryDisplayed => m_GlossaryDisplayed;

        private class WaitProfile
        {
            public float PageStartWait { get; set; }
            public float DefaultLetterWait { get; set; }
            public float NewLineWait { get; set; }
            public float WhiteSpaceWait { get; set; }
        }

        /// <summary>
        /// Indexed by the integer value of the current language; every entry is in seconds before
        /// scaling.
        /// </summary>
        private static readonly WaitProfile[] s_LanguageProfiles = new[]
        {
            // Japanese
            new WaitProfile
            {
                PageStartWait = 0.2f,
                DefaultLetterWait = 0.08f,
                NewLineWait = 0.5f,
                WhiteSpaceWait = 0.3f
            },
            // English
            new WaitProfile
            {
                PageStartWait = 0.2f,
                DefaultLetterWait = 0.04f,
                NewLineWait = 0.5f,
                WhiteSpaceWait = 0.3f
            },
        };

        private static WaitProfile GetCurrentProfile()
        {
            var language = ServiceLocator.Resolve<IMessageManager>().Language.Value;

            // Out-of-range language values fall back to the first profile, so a code whose value
            // is 5 uses index 0.
            var languageRange = 0 <= (int) language && (int) language < s_LanguageProfiles.Length;
            var index = languageRange ? (int) language : 0;

            return s_LanguageProfiles[index];
        }

        /// <summary>
        /// Estimates the unscaled reveal time with the current profile: the page start wait, a
        /// new-line wait before each line after the first, and a wait per character outside tags,
        /// where the ideographic comma, full stop and space take the longer whitespace wait. One
        /// line of two plain letters and an ideographic full stop, in the first profile, gives 0.2
        /// + 0.08 + 0.08 + 0.3 = 0.66 s.
        /// </summary>
        public static float GetTotalDuration(string[] lines)
        {
            var profile = GetCurrentProfile();

            var result = profile.PageStartWait;

            for (var lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                if (lineIndex > 0)
                {
                    result += profile.NewLineWait;
                }

                var isInsideTag = false;
                for (var letterIndex = 0; letterIndex < lines[lineIndex].Length; letterIndex++)
                {
                    if (isInsideTag)
                    {
                        if (lines[lineIndex][letterIndex] == '>')
                        {
                            isInsideTag = false;
                        }
                    }
                    else
                    {
                        // The opening '<' is checked before its wait is added, so every tag still
                        // adds one letter wait; the characters after it, up to '>', add none.
                        if (lines[lineIndex][letterIndex] == '<')
                        {
                            isInsideTag = true;
                        }

                        if (lines[lineIndex][letterIndex] == '\u3001' || lines[lineIndex][letterIndex] == '\u3002' ||
                            lines[lineIndex][letterIndex] == '\u3000')
                        {
                            result += profile.WhiteSpaceWait;
                        }
                        else
                        {
                            result += profile.DefaultLetterWait;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Strips only glossary tags and leaves other markup in place: "&lt;g12&gt;word&lt;/g&gt;"
        /// becomes "word".
        /// </summary>
        public static IReadOnlyList<string> GetDisplayText(IReadOnlyList<string> textLines)
        {
            return textLines.Select(line => System.Text.RegularExpressions.Regex.Replace(line, @"<g\d+>|</g>", string.Empty)).ToArray();
        }


        public PlayTextState(IReadOnlyList<string> textLines, float timeScale, IReadOnlyList<ITextView> lineTextViews)
        {
            m_TextLines = textLines;
            m_TimeScale = timeScale;
            m_LineTextViews = lineTextViews;
            // The profile is fixed when the state is built, so a later language change does not
            // alter its waits.
            m_UsingProfile = GetCurrentProfile();
        }

        protected override void UpdateImpl(float deltaSeconds)
        {
            // Elapsed time is multiplied by the scale; any excess beyond the wait is dropped,
            // because m_Tick resets to 0 after each step.
            m_Tick += deltaSeconds * m_TimeScale;
            if (m_Tick >= m_WaitDuration)
            {
                m_WaitDuration = ProceedLetter();

                m_LineTextViews[m_LineIndex].SetText(m_LineStringBuilder.ToString());

                // After the last character of a line, the next line's view is cleared and the
                // new-line wait replaces the final letter's wait; an empty line ends on the step
                // at which it is reached.
                if (m_LetterIndex >= m_TextLines[m_LineIndex].Length)
                {
                    m_LineIndex++;
                    
                    // Finishes when either the lines or the views run out, so lines beyond the
                    // number of views are never shown.
                    if (m_LineIndex >= m_LineTextViews.Count || m_LineIndex >= m_TextLines.Count)
                    {
                        IsFinished = true;
                    }
                    else
                    {
                        m_LetterIndex = 0;
                        m_LineTextViews[m_LineIndex].SetText("");
                        m_LineStringBuilder.Clear();

                        m_WaitDuration = m_UsingProfile.NewLineWait;
                    }
                }

                m_Tick = 0;
            }
        }

        /// <summary>
        /// Consumes one plain character or one whole tag from the current line, appends its output
        /// to the buffer, and returns the wait before the next step. That wait is the whitespace
        /// wait for the three ideographic characters, the letter wait for other characters and for
        /// sprite tags, and 0 for glossary tags or a line that has already finished.
        /// </summary>
        private float ProceedLetter()
        {
            if (m_LetterIndex >= m_TextLines[m_LineIndex].Length)
            {
                return 0;
            }

            var letter = m_TextLines[m_LineIndex][m_LetterIndex];
            var isMarkup = false;
            if (letter == '<')
            {
                // A '<' followed by 'g' is taken as an opening glossary tag, and the text between
                // "<g" and '>' must be an integer or int.Parse throws; for example, "<g3>" sets
                // the id to 3 and appends the opening colour tag.
                if (m_TextLines[m_LineIndex].Length > m_LetterIndex + 1 &&
                    m_TextLines[m_LineIndex][m_LetterIndex + 1] == 'g')
                {
                    var endPosition = m_TextLines[m_LineIndex].IndexOf('>', m_LetterIndex);
                    if (endPosition >= 0)
                    {
                        var id = m_TextLines[m_LineIndex].Substring(m_LetterIndex + 2, endPosition - (m_LetterIndex + 2));
                        m_GlossaryId = int.Parse(id);
                        m_LineStringBuilder.Append(c_GlossaryStyleStart);
                        m_LetterIndex = endPosition + 1;
                        isMarkup = true;
                    }
                    else
                    {
                        m_LineStringBuilder.Append(letter);
                        m_LetterIndex++;
                    }
                }
                else if (m_TextLines[m_LineIndex].Length > m_LetterIndex + 3 &&
                         m_TextLines[m_LineIndex].Substring(m_LetterIndex + 1, 3) == "/g>")
                {
                    // The length test keeps Substring in range; the id is reported as soon as
                    // "</g>" is reached, before its colour end tag is appended.
                    m_GlossaryDisplayed.OnNext(m_GlossaryId);
                    m_LetterIndex += 4;
                    m_LineStringBuilder.Append(c_GlossaryStyleEnd);
                    isMarkup = true;
                }
                else if (m_TextLines[m_LineIndex].Length > m_LetterIndex + 6 &&
                         m_TextLines[m_LineIndex].Substring(m_LetterIndex + 1, 6) == "sprite")
                {
                    // Sprite tags are copied whole, but they still return the letter wait, because
                    // isMarkup stays false.
                    var endPosition = m_TextLines[m_LineIndex].IndexOf('>', m_LetterIndex);
                    if (endPosition >= 0)
                    {
                        m_LineStringBuilder.Append(m_TextLines[m_LineIndex].Substring(m_LetterIndex,
                            endPosition - m_LetterIndex + 1));
                        m_LetterIndex = endPosition + 1;
                    }
                    else
                    {
                        m_LineStringBuilder.Append(letter);
                        m_LetterIndex++;
                    }
                }
                else
                {
                    // Any other '<', or a tag with no closing '>', is shown as a literal
                    // character.
                    m_LineStringBuilder.Append(letter);
                    m_LetterIndex++;
                }
            }
            else
            {
                m_LineStringBuilder.Append(letter);
                m_LetterIndex++;
            }

            if (letter == '\u3001' || letter == '\u3002' || letter == '\u3000')
            {
                return m_UsingProfile.WhiteSpaceWait;
            }

            if (!isMarkup)
            {
                return m_UsingProfile.DefaultLetterWait;
            }

            return 0;
        }

        /// <summary>
        /// Reveals all remaining text at once by calling ProceedLetter with no waits and writing
        /// each finished line to its view. Closing glossary tags still report their ids, and, as in
        /// UpdateImpl, it stops when either the lines or the views run out.
        /// </summary>
        public void TriggerButton()
        {
            while (true)
            {
                ProceedLetter();

                if (m_LetterIndex >= m_TextLines[m_LineIndex].Length)
                {
                    m_LineTextViews[m_LineIndex].SetText(m_LineStringBuilder.ToString());
                    m_LineIndex++;
                    if (m_LineIndex >= m_LineTextViews.Count || m_LineIndex >= m_TextLines.Count)
                    {
                        break;
                    }

                    m_LetterIndex = 0;
                    m_LineTextViews[m_LineIndex].SetText("");
                    m_LineStringBuilder.Clear();
                }
            }

            IsFinished = true;
        }
    }
}
