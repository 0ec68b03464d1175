// Unity エンジン (UnityEngine.RectTransform) のスタンドインです。このスタンドインでは、すべての GameObject がこれを持ちます。
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }

        public Vector2 sizeDelta { get; set; }
    }
}
