// Unity エンジン (UnityEngine.MonoBehaviour) のスタンドインです。Awake, Start, Update を Unity と同じ順で呼びます。
using System;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        private bool m_isAwoken;
        private bool m_isStarted;

        internal override void Awaken()
        {
            if (!this.m_isAwoken)
            {
                this.m_isAwoken = true;
                this.Call("Awake");
            }
        }

        internal void Tick()
        {
            if (!this.m_isStarted)
            {
                this.m_isStarted = true;
                this.Call("Start");
            }

            this.Call("Update");
        }

        private void Call(string methodName)
        {
            for (var type = this.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    // The return value is dropped, so a Start returning IEnumerator never runs its
                    // body, unlike Unity, which starts a coroutine.
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
