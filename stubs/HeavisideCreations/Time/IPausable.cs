// Heaviside Creations のフレームワーク (HeavisideCreations.Time.IPausable) のスタンドインです。
using Reactive.Bindings;

namespace HeavisideCreations.Time
{
    /// <summary>
    /// 一時停止できるものを表すインターフェースです。
    /// </summary>
    public interface IPausable
    {
        IReadOnlyReactiveProperty<bool> IsPausing { get; }

        void Pause();

        void Resume();
    }
}
