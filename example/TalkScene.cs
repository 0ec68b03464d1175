/*
 * Builds in code, without a scene file, the object graph that the talk view expects, and steps it
 * frame by frame. The constructor first clears the player loop and registers services in the
 * ServiceLocator. It then builds prefabs under an inactive Prefabs object and assembles the
 * TalkScene object while it is inactive, setting private serialized fields by reflection. Only
 * after the scene is activated is the talk view resolved from the ServiceLocator, and one frame is
 * then run before any script line.
 */
using System.Reflection;
using Fensalix.Asset;
using Fensalix.Character;
using Fensalix.Prop;
using Fensalix.Talk.View;
using Fensalix.Talk.View.Internal;
using HeavisideCreations;
using HeavisideCreations.Asset;
using HeavisideCreations.Graphics.Camera;
using HeavisideCreations.Input;
using HeavisideCreations.Message;
using HeavisideCreations.Sound;
using HeavisideCreations.Tween;
using HeavisideCreations.UI.KeyHelp;
using HeavisideCreations.UI.Menu;
using TMPro;
using UnityEngine;
using ChoiceCommandView = Fensalix.Talk.View.Test.ChoiceCommandView;
using Object = UnityEngine.Object;

namespace Fensalix.Example
{
    /// <summary>
    /// ホスト (Unity) の役: ビューが引くサービスを登録し、会話シーンをシーンファイルのとおりにコードで組み立て、1/60秒ずつフレームを進めます。
    /// </summary>
    internal sealed class TalkScene
    {
        /// <summary>
        /// Sixty frames make one second. TalkPlayer uses this for its key timing and its 60 s
        /// limit.
        /// </summary>
        public const float FrameSeconds = 1.0f / 60.0f;

        public TalkScene()
        {
            // Clearing the loop first drops frame callbacks left over from an earlier scene. The
            // registrations follow before any component of the scene is created.
            PlayerLoop.Clear();
            ServiceLocator.Register<IMessageManager>(this.MessageManager);
            ServiceLocator.Register<ISoundPlayer>(this.SoundPlayer);
            // A single SoundPlayer object answers both interfaces.
            ServiceLocator.Register<IMenuSoundPlayer>(this.SoundPlayer);
            ServiceLocator.Register<ICamera>(this.Camera);
            ServiceLocator.Register<IAssetLoader>(this.AssetLoader);

            // プレハブ (有効にならない親の下に置きます)
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var menu = Child(prefabs, "ChoiceMenu");
            menu.AddComponent<ListMenu>();
            // The cache holds only Talk/ChoiceMenu, so any other menu address throws
            // KeyNotFoundException.
            ServiceLocator.Register<IAssetCache>(new AssetCache(new Dictionary<string, GameObject> { ["Talk/ChoiceMenu"] = menu }));

            var image = Child(prefabs, "SmartPhoneImage");
            // The image animator enters Start, and both of its states last 0.5 s. The key help
            // list sits on its own child object.
            Set(image.AddComponent<SmartPhoneImageView>(), ("m_Animator", AddAnimator(image, "Start", ("Start", 0.5f), ("Finish", 0.5f))),
                ("m_KeyHelpListViewObject", Add<KeyHelpListView>(image, "KeyHelp").gameObject));
            this.AssetLoader.Register("SmartPhone/Image", image);

            var character = Child(prefabs, "Character");
            Set(character.AddComponent<Character.Character>(), ("m_Animator", AddAnimator(character, null)));

            var item = Child(prefabs, "LogItem");
            // A log item has three line texts, matching the three that TalkPlayer joins for each
            // item.
            Set(item.AddComponent<MessageLogItemView>(), ("m_Lines", Lines(item)));
            var group = Child(prefabs, "LogGroup");
            var groupName = Add<TextMeshProUGUI>(group, "Name");
            // Groups keep their items under the Items child and their title in Name, the names
            // that TalkPlayer's log output looks up.
            Set(group.AddComponent<MessageLogGroupView>(), ("m_NameTextComponent", groupName), ("m_NameFontSwitcher", NameFontSwitcher(groupName)),
                ("m_ItemPrefab", item), ("m_IntervalY", 8.0f), ("m_ItemParent", Child(group, "Items").transform));
            this.MessageLogPrefab = Child(prefabs, "MessageLog");
            var scroll = Child(this.MessageLogPrefab, "Scroll");
            // The Scroll object, 800 by 200, is also looked up by name by TalkPlayer to list
            // groups and to read its anchored y.
            scroll.transform.sizeDelta = new Vector2(800.0f, 200.0f);
            var scrollBar = Child(this.MessageLogPrefab, "ScrollBar");
            scrollBar.transform.sizeDelta = new Vector2(10.0f, 200.0f);
            Set(this.MessageLogPrefab.AddComponent<MessageLogView>(), ("m_GroupPrefab", group), ("m_GroupIntervalY", 16.0f),
                ("m_ScrollParent", scroll.transform), ("m_ScrollBar", scrollBar.transform), ("m_ScrollBarThumb", Child(scrollBar, "Thumb").transform));

            // 会話シーン (組み立て終えてから有効にし、Awake させます)
            var scene = new GameObject("TalkScene");
            scene.SetActive(false);
            var characters = Child(scene, "Characters");
            this.Characters = characters.AddComponent<CharacterCollection>();
            Set(this.Characters, ("m_CharacterPrefab", character));

            var message = Child(scene, "MessageCommandView");
            this.Window = Child(message, "Window");
            this.NameText = Add<TextMeshProUGUI>(this.Window, "Name");
            // NameText and LineTexts are kept so that TalkPlayer can read what the window shows.
            this.LineTexts = Lines(this.Window);
            Set(this.Window.AddComponent<MessageTextView>(), ("m_NameTextComponent", this.NameText),
                ("m_NameFontSwitcher", NameFontSwitcher(this.NameText)), ("m_TextComponentList", this.LineTexts));
            var skipInput = Child(message, "SkipInput");
            skipInput.AddComponent<InputtableComponent>();
            this.SkipKeyHelp = Child(message, "SkipKeyHelp");
            Set(skipInput.AddComponent<MessageSkipInput>(), ("m_KeyHelpObject", this.SkipKeyHelp));
            this.SmartPhoneKeyHelp = Child(message, "SmartPhoneKeyHelp");
            Set(message.AddComponent<MessageCommandView>(), ("m_TextView", this.Window.GetComponent<MessageTextView>()),
                ("m_SkipInput", skipInput.GetComponent<MessageSkipInput>()), ("m_SmartPhoneKeyHelpViewObject", this.SmartPhoneKeyHelp));

            var fade = Child(scene, "FadeCommandView");
            this.Fader = Add<AlphaTweener>(fade, "Fader");
            Set(fade.AddComponent<FadeCommandView>(), ("m_Fader", this.Fader));
            var choice = Child(scene, "ChoiceCommandView");
            this.MenuParent = Child(choice, "MenuParent").transform;
            // This is the Test variant of ChoiceCommandView, selected by the using alias.
            Set(choice.AddComponent<ChoiceCommandView>(), ("m_MenuParent", this.MenuParent));
            Add<SeCommandView>(scene, "SeCommandView");
            // The appear and move views get the Characters object; the SE and disappear views need
            // no fields.
            Set(Add<AppearCommandView>(scene, "AppearCommandView"), ("m_CharacterCollectionObject", characters));
            Add<DisappearCommandView>(scene, "DisappearCommandView");
            Set(Add<MoveCommandView>(scene, "MoveCommandView"), ("m_CharacterCollectionObject", characters));
            // TalkView is added after every command view it references exists. Three of those
            // views are found again by name.
            Set(Add<TalkView>(scene, "TalkView"), ("m_MessageCommandViewObject", message), ("m_SeCommandViewObject", scene.transform.Find("SeCommandView").gameObject),
                ("m_AppearCommandViewObject", scene.transform.Find("AppearCommandView").gameObject),
                ("m_DisappearCommandViewObject", scene.transform.Find("DisappearCommandView").gameObject), ("m_FadeCommandViewObject", fade),
                ("m_MoveCommandViewObject", scene.transform.Find("MoveCommandView").gameObject), ("m_ChoiceCommandViewObject", choice));

            var props = Child(scene, "Props");
            props.AddComponent<PropCollection>();
            this.Cards = Add<CardCollection>(props, "CardCollection");
            this.Chips = Add<ChipCollection>(props, "ChipCollection");
            // Three bare cards and three bare chips, so disposeprops output starts from counts of
            // 3.
            for (var i = 0; i < 3; i++)
            {
                Child(this.Cards.gameObject, $"Card{i}");
                Child(this.Chips.gameObject, $"Chip{i}");
            }

            scene.SetActive(true);
            this.TalkView = ServiceLocator.Resolve<ITalkView>();

            // Unity と同じく、会話が始まる前に最初のフレーム (Start) を回します。
            this.RunFrame();
        }

        /// <summary>
        /// Auto-property initializers run before the constructor body, so these services already
        /// exist when the constructor registers them.
        /// </summary>
        public MessageManager MessageManager { get; } = new MessageManager();

        public SoundPlayer SoundPlayer { get; } = new SoundPlayer();

        public FovCamera Camera { get; } = new FovCamera(60.0f);

        public AssetLoader AssetLoader { get; } = new AssetLoader();

        public Keyboard Keyboard { get; } = new Keyboard();

        public ITalkView TalkView { get; }

        public CharacterCollection Characters { get; }

        /// <summary>
        /// メッセージウィンドウ (MessageTextView の GameObject)
        /// </summary>
        public GameObject Window { get; }

        public TextMeshProUGUI NameText { get; }

        public TextMeshProUGUI[] LineTexts { get; }

        public GameObject SkipKeyHelp { get; }

        public GameObject SmartPhoneKeyHelp { get; }

        public AlphaTweener Fader { get; }

        public Transform MenuParent { get; }

        public CardCollection Cards { get; }

        public ChipCollection Chips { get; }

        public GameObject MessageLogPrefab { get; }

        /// <summary>
        /// 1フレーム進めます。入力を配り、エンジンのフレームを回します。
        /// </summary>
        public void RunFrame()
        {
            // Input is dispatched before the engine frame runs, and Keyboard.EndFrame comes last.
            InputtableFactory.Dispatch(this.Keyboard, FrameSeconds);
            PlayerLoop.RunFrame(FrameSeconds);
            this.Keyboard.EndFrame();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        private static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>
        /// シーンファイルがするように、private のシリアライズフィールドを設定します。
        /// </summary>
        private static void Set(object target, params (string Name, object Value)[] fields)
        {
            // Fields are looked up on the runtime type, public or not. An unknown name gives a
            // null FieldInfo and then a NullReferenceException. A value of the wrong type makes
            // SetValue throw ArgumentException. Private fields declared on a base class are not
            // found.
            foreach (var field in fields)
            {
                target.GetType().GetField(field.Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, field.Value);
            }
        }

        private static Animator AddAnimator(GameObject gameObject, string entryState, params (string State, float Seconds)[] states)
        {
            var animator = gameObject.AddComponent<Animator>();
            animator.EntryState = entryState;
            // Duplicate state names would make ToDictionary throw.
            animator.StateLengths = states.ToDictionary(state => state.State, state => state.Seconds);
            return animator;
        }

        private static TextMeshProUGUI[] Lines(GameObject parent)
        {
            return Enumerable.Range(0, 3).Select(i => Add<TextMeshProUGUI>(parent, $"Line{i}")).ToArray();
        }

        /// <summary>
        /// 名前のテキストに、言語ごとのフォントと人物ごとのマテリアルを切り替える NameFontSwitcher を付けます。
        /// </summary>
        private static NameFontSwitcher NameFontSwitcher(TextMeshProUGUI text)
        {
            // LanguageSet is a non-public nested type, so it is reached by reflection and created
            // with non-public constructors allowed.
            var setType = typeof(NameFontSwitcher).GetNestedType("LanguageSet", BindingFlags.NonPublic);
            // Slots are indexed by each LanguageCode's numeric value, which assumes the values run
            // from 0 to count-1. For example, three languages fill slots 0, 1 and 2.
            var sets = Array.CreateInstance(setType, Enum.GetValues<LanguageCode>().Length);
            foreach (var language in Enum.GetValues<LanguageCode>())
            {
                var set = Activator.CreateInstance(setType, true);
                // Each language gets four materials and one font, all named after the language.
                Set(set, ("m_Materials", Enumerable.Range(0, 4).Select(i => new Material($"{language}Name{i}")).ToArray()),
                    ("m_Font", new TMP_FontAsset($"{language}Font")));
                sets.SetValue(set, (int)language);
            }

            var switcher = text.gameObject.AddComponent<NameFontSwitcher>();
            Set(switcher, ("m_Text", text), ("m_Languages", sets));
            return switcher;
        }
    }
}
