// Heaviside Creations のフレームワーク (HeavisideCreations.Graphics.Camera.ICamera) のスタンドインです。
using System.Threading;
using Cysharp.Threading.Tasks;

namespace HeavisideCreations.Graphics.Camera
{
    public interface ICamera
    {
        void ChangeFov(float fov);

        UniTask ChangeFov(float fov, float transitionDuration, CancellationToken ct);

        void Pause();

        void Resume();
    }
}
