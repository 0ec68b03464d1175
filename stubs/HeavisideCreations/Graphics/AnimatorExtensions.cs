// Heaviside Creations のフレームワークの Animator の待機 (HeavisideCreations.Graphics) のスタンドインです。
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace HeavisideCreations.Graphics
{
    public static class AnimatorExtensions
    {
        /// <summary>
        /// Animator がステートを抜けるまで待ちます。
        /// </summary>
        public static UniTask WaitStateExit(this Animator animator, string stateName, CancellationToken cancellationToken)
        {
            return UniTask.WaitUntil(() => animator.CurrentState != stateName, cancellationToken);
        }

        /// <summary>
        /// ステートを再生し、その終わりまで待ちます。
        /// </summary>
        public static UniTask PlayAnimation(this Animator animator, string stateName, int? layer, CancellationToken cancellationToken)
        {
            animator.Play(stateName);
            return animator.WaitStateExit(stateName, cancellationToken);
        }
    }
}
