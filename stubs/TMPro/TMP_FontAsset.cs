// TextMeshPro (TMPro.TMP_FontAsset) のスタンドインです。名前だけを持ちます。
namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object
    {
        public TMP_FontAsset(string name)
        {
            this.name = name;
        }
    }
}
