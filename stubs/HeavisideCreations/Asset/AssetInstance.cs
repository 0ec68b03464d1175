// Heaviside Creations のフレームワークの読み込み済みインスタンスのハンドルのスタンドインです。
using System;
using UnityEngine;

namespace HeavisideCreations.Asset
{
    public sealed class AssetInstance : IDisposable
    {
        public AssetInstance(GameObject asset)
        {
            this.Asset = asset;
        }

        public GameObject Asset { get; }

        /// <summary>
        /// インスタンスを破棄します。
        /// </summary>
        public void Dispose()
        {
            UnityEngine.Object.Destroy(this.Asset);
        }
    }
}
