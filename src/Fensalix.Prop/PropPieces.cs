/*
 * Shared Clear for the table card and chip components: destroys every child GameObject.
 */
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
            for (var i = this.transform.childCount - 1; i >= 0; i--)
            {
                // Destruction waits until the frame ends, so these children still count until
                // then.
                Object.Destroy(this.transform.GetChild(i).gameObject);
            }
        }
    }
}
