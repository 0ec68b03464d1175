// Unity エンジン (UnityEngine.Object) のスタンドインです。エンジンは再現せず、このプロジェクトのコードが動く分だけを持ちます。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal bool IsDestroyed { get; set; }

        /// <summary>
        /// 階層ごと複製します。公開フィールドと [SerializeField] のフィールドを写し、元の階層内を指す参照は複製側へ付け替えます。
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(original, null, map);
            foreach (var pair in map.Where(pair => pair.Key is Component and not Transform))
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                        {
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                        }
                    }
                }
            }

            clone.transform.SetParent(parent);
            clone.SetActive(original.activeSelf);
            return clone;
        }

        private static GameObject CloneTree(GameObject original, GameObject parent, Dictionary<Object, Object> map)
        {
            // Keeps the original name, whereas Unity names the root clone with a "(Clone)" suffix.
            var clone = new GameObject(original.name);
            if (parent == null)
            {
                clone.SetActive(false);
            }
            else
            {
                clone.transform.SetParent(parent.transform);
                clone.SetActive(original.activeSelf);
            }

            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.anchoredPosition = original.transform.anchoredPosition;
            clone.transform.sizeDelta = original.transform.sizeDelta;
            foreach (var component in original.Components.Where(component => component is not Transform))
            {
                map[component] = clone.AddComponent(component.GetType());
            }

            for (var i = 0; i < original.transform.childCount; i++)
            {
                CloneTree(original.transform.GetChild(i).gameObject, clone, map);
            }

            return clone;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            }

            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    result.SetValue(Remap(array.GetValue(i), map), i);
                }

                return result;
            }

            // Other values, such as lists and serializable class instances, are assigned as they
            // are, so the clone shares them with the original, whereas Unity copies them.
            return value;
        }

        /// <summary>
        /// GameObject を子ごと破棄します。(コンポーネントはその GameObject ごと破棄します)
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject ?? ((Component)obj).gameObject).DestroyTree();
        }

        /// <summary>
        /// 階層内で有効なコンポーネントを探します。
        /// </summary>
        public static T[] FindObjectsOfType<T>()
        {
            return GameObject.ActiveObjects().SelectMany(gameObject => gameObject.Components.OfType<T>()).ToArray();
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.IsDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            return IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object obj && this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
