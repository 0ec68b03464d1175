// Heaviside Creations のフレームワーク (HeavisideCreations.Graphics.ViewFactory) のスタンドインです。
using TMPro;
using UnityEngine;

namespace HeavisideCreations.Graphics
{
    public static class ViewFactory
    {
        /// <summary>
        /// GameObject の TextMeshProUGUI へ書き込むテキストビューを作ります。
        /// </summary>
        public static ITextView CreateTextView(GameObject gameObject)
        {
            return new TextView(gameObject.GetComponent<TextMeshProUGUI>());
        }

        private sealed class TextView : ITextView
        {
            private readonly TextMeshProUGUI m_Text;

            public TextView(TextMeshProUGUI text)
            {
                this.m_Text = text;
            }

            public void SetText(string text)
            {
                this.m_Text.text = text;
            }
        }
    }
}
