/*
 * Exposes the smartphone's animator and key help list to other talk views. The key help list is
 * looked up on a serialized object in Awake.
 */
using HeavisideCreations;
using HeavisideCreations.UI.KeyHelp;
using UnityEngine;

namespace Fensalix.Talk.View
{
    /// <summary>
    /// スマートフォンの画像を管理するビューコンポーネント。
    /// </summary>
    internal class SmartPhoneImageView : MonoBehaviourEx
    {
        [SerializeField]
        private Animator m_Animator;

        [SerializeField]
        private GameObject m_KeyHelpListViewObject;

        /// <summary>
        /// Animatorを取得します。
        /// </summary>
        public Animator Animator => this.m_Animator;

        /// <summary>
        /// キーヘルプリストビューを取得します。
        /// </summary>
        public IKeyHelpListView KeyHelpListView { get; private set; }

        private void Awake()
        {
            // KeyHelpListView is still null if it is read before Awake.
            this.KeyHelpListView = this.m_KeyHelpListViewObject.GetComponent<IKeyHelpListView>();
        }
    }
}
