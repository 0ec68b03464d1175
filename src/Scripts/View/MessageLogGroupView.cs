/*
 * Builds one block of the message log for a single speaker: a speaker heading and a column of item
 * views, one per message command, stacked downward. The block's own height is set to fit the
 * column so the log view can stack blocks.
 */
using HeavisideCreations;
using HeavisideCreations.Message;
using Fensalix.Talk.Model;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Fensalix.Talk.View
{
    internal sealed class MessageLogGroupView : MonoBehaviourEx
    {
        [SerializeField]
        private TextMeshProUGUI m_NameTextComponent;

        [SerializeField]
        private NameFontSwitcher m_NameFontSwitcher;

        [SerializeField]
        private GameObject m_ItemPrefab;

        [SerializeField]
        private float m_IntervalY;

        [SerializeField]
        private Transform m_ItemParent;

        public RectTransform RectTransform { get; private set; }

        public void InitializeView(int personIndex, IReadOnlyList<IMessageCommand> commands)
        {
            this.RectTransform = this.GetComponent<RectTransform>();

            var messageManager = ServiceLocator.Resolve<IMessageManager>();
            // The {\name} placeholder in the speaker template is replaced with the person's name
            // message.
            this.m_NameTextComponent.text = messageManager.Get("MID_TALK_SPEAKER").Replace("{\\name}", messageManager.Get($"MID_PERSON_{personIndex}_NAME"));
            this.m_NameFontSwitcher.SetPersonIndex(personIndex);

            var y = 0.0f;
            foreach (var command in commands)
            {
                var itemView = UnityEngine.Object.Instantiate(this.m_ItemPrefab, this.m_ItemParent).GetComponent<MessageLogItemView>();
                itemView.SetCommand(command);
                // Items go downward from the top. Heights of 49 and 86 with an interval of 10
                // place them at 0 and -59.
                itemView.RectTransform.anchoredPosition = new Vector2(0.0f, -y);
                y += itemView.RectTransform.sizeDelta.y;
                y += this.m_IntervalY;
            }
            // Drops the trailing interval, giving 49 + 10 + 86 = 145 for that example.
            y -= this.m_IntervalY;

            this.RectTransform.sizeDelta = new Vector2(0.0f, y);
        }
    }
}
