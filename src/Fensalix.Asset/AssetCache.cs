/*
 * Hands out choice menus by cloning prefabs that were given at construction under string
 * addresses. InstantiateMenu looks the address up, clones the prefab under the parent and returns
 * the clone's ListMenu.
 */
using System.Collections.Generic;
using HeavisideCreations.UI.Menu;
using UnityEngine;

namespace Fensalix.Asset
{
    /// <summary>
    /// 読み込み済みのアセットを持つキャッシュを表すインターフェースです。
    /// </summary>
    public interface IAssetCache
    {
        /// <summary>
        /// アドレスのメニューのプレハブを複製し、親の下に置きます。
        /// </summary>
        /// <param name="address">プレハブのアドレス</param>
        /// <param name="parent">親</param>
        ListMenu InstantiateMenu(string address, Transform parent);
    }

    /// <summary>
    /// 読み込み済みのプレハブをアドレスごとに持つキャッシュ。
    /// </summary>
    public class AssetCache : IAssetCache
    {
        private readonly IReadOnlyDictionary<string, GameObject> m_Prefabs;

        /// <summary>
        /// キャッシュを生成します。
        /// </summary>
        /// <param name="prefabs">アドレスごとのプレハブ</param>
        public AssetCache(IReadOnlyDictionary<string, GameObject> prefabs)
        {
            this.m_Prefabs = prefabs;
        }

        /// <inheritdoc/>
        public ListMenu InstantiateMenu(string address, Transform parent)
        {
            // An address missing from the dictionary throws KeyNotFoundException. A prefab without
            // a ListMenu gives null.
            return Object.Instantiate(this.m_Prefabs[address], parent).GetComponent<ListMenu>();
        }
    }
}
