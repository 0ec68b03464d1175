// Unity エンジン (UnityEngine.Transform) のスタンドインです。親子関係だけを持ちます。
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> Children { get; } = new();

        public Transform parent { get; private set; }

        public int childCount => this.Children.Count;

        public Transform GetChild(int index)
        {
            return this.Children[index];
        }

        public Transform Find(string name)
        {
            // Matches direct children only, and unlike Unity, a slash-separated path is not
            // followed.
            return this.Children.FirstOrDefault(child => child.gameObject.name == name);
        }

        public void SetParent(Transform parent)
        {
            this.parent?.Children.Remove(this);
            GameObject.s_Roots.Remove(this.gameObject);
            this.parent = parent;
            if (parent == null)
            {
                GameObject.s_Roots.Add(this.gameObject);
            }
            else
            {
                parent.Children.Add(this);
            }
        }
    }
}
