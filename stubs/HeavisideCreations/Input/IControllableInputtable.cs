// Heaviside Creations のフレームワーク (HeavisideCreations.Input.IControllableInputtable) のスタンドインです。
using System;

namespace HeavisideCreations.Input
{
    /// <summary>
    /// 入力を受けるものです。破棄すると入力を受けなくなります。
    /// </summary>
    public interface IControllableInputtable : IDisposable
    {
        bool IsInputEnabled { get; set; }
    }

    /// <summary>
    /// 入力を処理します。処理した (後の入力先へ渡さない) 場合は true を返します。
    /// </summary>
    public delegate bool ProcessInputHandler(IDeviceInput input, double deltaSeconds, double mouseDeltaSeconds);
}
