// Heaviside Creations のフレームワーク (HeavisideCreations.Asset.IAssetLoader) のスタンドインです。
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace HeavisideCreations.Asset
{
    public interface IAssetLoader
    {
        /// <summary>
        /// アドレスのプレハブを読み込んで複製します。
        /// </summary>
        UniTask<AssetInstance> InstantiateAsync(string address, Transform parent, CancellationToken cancellationToken);
    }
}
