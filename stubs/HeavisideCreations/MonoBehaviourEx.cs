// Heaviside Creations のフレームワーク (HeavisideCreations.MonoBehaviourEx) のスタンドインです。
using UnityEngine;

namespace HeavisideCreations
{
    /// <summary>
    /// フレームワークの MonoBehaviour 基底クラスです。
    /// </summary>
    public class MonoBehaviourEx : MonoBehaviour
    {
    }
}
