// Unity エンジン (UnityEngine.GameObject) のスタンドインです。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_Roots = new();

        private readonly List<Component> m_Components = new();
        private readonly CancellationTokenSource m_Destroyed = new();
        private bool m_ActiveSelf = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            this.transform = new RectTransform();
            this.Attach(this.transform);
            s_Roots.Add(this);
        }

        public RectTransform transform { get; }

        public bool activeSelf => this.m_ActiveSelf;

        public bool activeInHierarchy => this.m_ActiveSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

        internal IEnumerable<Component> Components => this.m_Components;

        internal CancellationToken DestroyCancellationToken => this.m_Destroyed.Token;

        /// <summary>
        /// この GameObject が更新されたフレームごとに発行されます。
        /// </summary>
        internal Subject<Unit> Updated { get; } = new();

        /// <summary>
        /// 有効性を設定します。階層内で有効になった時、まだ Awake していないコンポーネントの Awake を呼びます。
        /// </summary>
        public void SetActive(bool value)
        {
            if (this.m_ActiveSelf == value)
            {
                return;
            }

            this.m_ActiveSelf = value;
            // Only Awake is called here, and unlike Unity, no OnEnable or OnDisable is ever
            // invoked.
            if (this.activeInHierarchy)
            {
                foreach (var gameObject in this.Flatten().Where(gameObject => gameObject.activeInHierarchy))
                {
                    foreach (var component in gameObject.m_Components.ToArray())
                    {
                        component.Awaken();
                    }
                }
            }
        }

        public T GetComponent<T>()
        {
            return this.m_Components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            this.Attach(component);
            if (this.activeInHierarchy)
            {
                component.Awaken();
            }

            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            this.m_Components.Add(component);
        }

        internal IEnumerable<GameObject> Flatten()
        {
            yield return this;
            foreach (var child in this.transform.Children.ToArray())
            {
                foreach (var gameObject in child.gameObject.Flatten())
                {
                    yield return gameObject;
                }
            }
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return s_Roots.ToArray().SelectMany(root => root.Flatten()).Where(gameObject => gameObject.activeInHierarchy).ToArray();
        }

        /// <summary>
        /// 1フレーム分、コンポーネントの Start と Update を呼びます。
        /// </summary>
        internal void Tick()
        {
            foreach (var behaviour in this.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (!this.IsDestroyed && this.activeInHierarchy)
                {
                    behaviour.Tick();
                }
            }

            this.Updated.OnNext(Unit.Default);
        }

        /// <summary>
        /// Marks the subtree destroyed at once and calls no OnDestroy, whereas Unity defers
        /// destruction to the end of the frame and calls OnDestroy.
        /// </summary>
        internal void DestroyTree()
        {
            foreach (var gameObject in this.Flatten().ToArray())
            {
                gameObject.IsDestroyed = true;
                gameObject.m_Components.ForEach(component => component.IsDestroyed = true);
            }

            this.transform.SetParent(null);
            s_Roots.Remove(this);
            foreach (var gameObject in this.Flatten().ToArray())
            {
                gameObject.m_Destroyed.Cancel();
            }
        }
    }
}
