// Unity エンジン (UnityEngine.Material) のスタンドインです。描画はせず、名前だけを持ちます。
namespace UnityEngine
{
    public sealed class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }
}
