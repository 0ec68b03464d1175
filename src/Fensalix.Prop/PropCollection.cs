/*
 * Registers itself as the IPropCollection service on Awake and ties that registration to this
 * component with AddTo. It finds props among its direct children by name.
 */
using HeavisideCreations;
using UniRx;
using UnityEngine;

namespace Fensalix.Prop
{
    /// <summary>
    /// ボードゲームの小道具の集まりを表すインターフェースです。
    /// </summary>
    public interface IPropCollection
    {
        /// <summary>
        /// 名前の小道具を取得します。
        /// </summary>
        /// <param name="name">小道具の名前</param>
        T GetProp<T>(string name);
    }

    /// <summary>
    /// 子の GameObject を小道具として持つコンポーネント。
    /// </summary>
    internal class PropCollection : MonoBehaviour, IPropCollection
    {
        private void Awake()
        {
            ServiceLocator.Register<IPropCollection>(this)
                .AddTo(this);
        }

        /// <inheritdoc/>
        public T GetProp<T>(string name)
        {
            // A missing name makes Find return null, and calling GetComponent on it then throws
            // NullReferenceException.
            return this.transform.Find(name).GetComponent<T>();
        }
    }
}
