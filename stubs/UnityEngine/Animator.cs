// Unity エンジン (UnityEngine.Animator) のスタンドインです。描画はせず、ステートの名前と長さ(秒)だけでステートの遷移を進めます。
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : MonoBehaviour
    {
        /// <summary>
        /// ステートごとの長さ(秒)です。長さを過ぎるとステートを抜けます。
        /// </summary>
        public Dictionary<string, float> StateLengths = new();

        /// <summary>
        /// 有効になった時に再生するステートです。
        /// </summary>
        public string EntryState;

        private float m_StateTime;

        /// <summary>
        /// 再生中のステート (どのステートにもいない場合は null) です。
        /// </summary>
        public string CurrentState { get; private set; }

        /// <summary>
        /// 最後に設定されたトリガーです。
        /// </summary>
        public string LastTrigger { get; private set; }

        private void Awake()
        {
            this.Play(this.EntryState);
        }

        private void Update()
        {
            this.m_StateTime += Time.deltaTime;
            if (this.CurrentState != null && this.m_StateTime >= this.StateLengths[this.CurrentState])
            {
                this.CurrentState = null;
            }
        }

        public void Play(string stateName)
        {
            this.CurrentState = stateName;
            this.m_StateTime = 0.0f;
        }

        /// <summary>
        /// Only records the name, and unlike Unity, a trigger here starts no state transition.
        /// </summary>
        public void SetTrigger(string name)
        {
            this.LastTrigger = name;
        }
    }
}
