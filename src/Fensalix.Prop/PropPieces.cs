using UnityEngine;

namespace Fensalix.Prop
{
    /// <summary>
    /// 卓上の駒(子の GameObject)の集まりのコンポーネント。
    /// </summary>
    internal abstract class PropPieces : MonoBehaviour
    {
        /// <summary>
        /// 卓上の駒をすべて取り除きます。
        /// </summary>
        public void Clear()
        {
            while (this.transform.childCount > 0)
            {
                Object.Destroy(this.transform.GetChild(0).gameObject);
            }
        }
    }
}
