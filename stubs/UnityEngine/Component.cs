// Unity エンジン (UnityEngine.Component) のスタンドインです。
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => this.gameObject.transform;

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }

        internal virtual void Awaken()
        {
        }
    }
}
