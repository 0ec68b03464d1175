// 入力デバイス (キーボード) のスタンドインです。ホスト (例のプログラムとテスト) がフレームごとにキーを設定します。
using System.Collections.Generic;

namespace HeavisideCreations.Input
{
    public sealed class Keyboard : IDeviceInput
    {
        private readonly HashSet<object> m_Triggered = new();
        private readonly HashSet<object> m_Pressing = new();

        /// <summary>
        /// キー (論理キー番号の int か KeyCode) を押します。離すまで押されたままです。
        /// </summary>
        public void Press(object key)
        {
            this.m_Triggered.Add(key);
            this.m_Pressing.Add(key);
        }

        /// <summary>
        /// 押されているキーをすべて離します。
        /// </summary>
        public void ReleaseAll()
        {
            this.m_Pressing.Clear();
        }

        /// <summary>
        /// フレームを終えます。押された瞬間の状態を消します。
        /// </summary>
        public void EndFrame()
        {
            this.m_Triggered.Clear();
        }

        public bool IsKeyTriggered(int keyNo) => this.m_Triggered.Contains(keyNo);

        public bool IsKeyTriggered(KeyCode keyCode) => this.m_Triggered.Contains(keyCode);

        public bool IsKeyPressing(KeyCode keyCode) => this.m_Pressing.Contains(keyCode);
    }
}
