// Heaviside Creations のフレームワーク (HeavisideCreations.Input.IDeviceInput) のスタンドインです。
namespace HeavisideCreations.Input
{
    /// <summary>
    /// 入力デバイスの状態です。
    /// </summary>
    public interface IDeviceInput
    {
        /// <summary>
        /// 論理キー (4: 決定/進む) がこのフレームで押されたか
        /// </summary>
        bool IsKeyTriggered(int keyNo);

        bool IsKeyTriggered(KeyCode keyCode);

        bool IsKeyPressing(KeyCode keyCode);
    }
}
