/*
 * Renders one logged message. The text for the command's message id is split on newlines, and
 * PlayTextState.GetDisplayText produces the lines to show. Those lines are written into a fixed
 * set of line components, and the item sizes itself by line count.
 */
using HeavisideCreations;
using HeavisideCreations.Message;
using Fensalix.Talk.Model;
using TMPro;
using UnityEngine;

namespace Fensalix.Talk.View
{
    internal sealed class MessageLogItemView : MonoBehaviourEx
    {
        public RectTransform RectTransform { get; private set; }

        [SerializeField]
        private TextMeshProUGUI[] m_Lines;

        private static readonly float[] s_Heights
            = new float[] { 49.0f, 86.0f, 124.0f };

        public void SetCommand(IMessageCommand command)
        {
            this.RectTransform = this.GetComponent<RectTransform>();

            var messageManager = ServiceLocator.Resolve<IMessageManager>();
            var text = messageManager.Get(command.MessageId);
            var lines = text.Split('\n');
            var displayText = PlayTextState.GetDisplayText(lines);

            for (int i = 0; i < this.m_Lines.Length; i++)
            {
                if (i < displayText.Count)
                {
                    this.m_Lines[i].text = displayText[i];
                }
                else
                {
                    // Line components beyond the displayed lines are cleared so no earlier text
                    // remains.
                    this.m_Lines[i].text = "";
                }
            }

            // The table is indexed by line count minus one: one line gives 49, two lines give 86
            // and three give 124.
            this.RectTransform.sizeDelta = new Vector2(0.0f, s_Heights[displayText.Count - 1]);
        }
    }
}
