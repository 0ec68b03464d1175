// Unity エンジン (UnityEngine.Time) のスタンドインです。値はフレームループ (PlayerLoop) が設定します。
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }
}
