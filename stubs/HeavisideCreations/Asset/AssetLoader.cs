// アセットストアのスタンドインです。ホストが登録したプレハブをアドレスで複製します。知らないアドレスはエラーです。
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace HeavisideCreations.Asset
{
    public sealed class AssetLoader : IAssetLoader
    {
        private readonly Dictionary<string, GameObject> m_Prefabs = new();

        public void Register(string address, GameObject prefab)
        {
            this.m_Prefabs[address] = prefab;
        }

        public UniTask<AssetInstance> InstantiateAsync(string address, Transform parent, CancellationToken cancellationToken)
        {
            return UniTask.FromResult(new AssetInstance(Object.Instantiate(this.m_Prefabs[address], parent)));
        }
    }
}
