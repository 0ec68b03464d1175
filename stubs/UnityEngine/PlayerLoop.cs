// Unity エンジンのフレームループのスタンドインです。ホスト (例のプログラムとテスト) が1フレームずつ進めます。
using System.Linq;
using Cysharp.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// 1フレーム進めます。階層内で有効な GameObject のコンポーネントを更新し、その後に待機中の非同期処理を調べます。
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (var gameObject in GameObject.ActiveObjects())
            {
                if (!gameObject.IsDestroyed && gameObject.activeInHierarchy)
                {
                    gameObject.Tick();
                }
            }

            UniTask.Tick();
        }

        /// <summary>
        /// シーンを破棄します。すべての GameObject を破棄し、待機中の非同期処理を捨てます。
        /// </summary>
        public static void Clear()
        {
            foreach (var root in GameObject.s_Roots.ToArray())
            {
                Object.Destroy(root);
            }

            UniTask.Clear();
        }
    }
}
