// カメラのスタンドインです。描画はせず、視野角 (FOV) だけを持ちます。
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Tween;

namespace HeavisideCreations.Graphics.Camera
{
    public sealed class FovCamera : ICamera
    {
        private bool m_isPausing;

        public FovCamera(float fov)
        {
            this.Fov = fov;
        }

        public float Fov { get; private set; }

        public void ChangeFov(float fov)
        {
            this.Fov = fov;
        }

        /// <summary>
        /// 視野角を指定秒数かけて変えます。一時停止中は止まります。
        /// </summary>
        public UniTask ChangeFov(float fov, float transitionDuration, CancellationToken ct)
        {
            return Transition.Start(this.Fov, fov, transitionDuration, 0.0f, () => this.m_isPausing, value => this.Fov = value, ct);
        }

        public void Pause()
        {
            this.m_isPausing = true;
        }

        public void Resume()
        {
            this.m_isPausing = false;
        }
    }
}
