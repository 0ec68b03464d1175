// TextMeshPro (TMPro.TextMeshProUGUI) のスタンドインです。描画はせず、表示する文字列とフォントだけを持ちます。
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; } = "";

        public TMP_FontAsset font { get; set; }

        public Material fontSharedMaterial { get; set; }
    }
}
