// Heaviside Creations のフレームワークの入力コンポーネントのスタンドインです。階層内で有効な間、優先度 0 で入力を受けます。
using UnityEngine;

namespace HeavisideCreations.Input
{
    public sealed class InputtableComponent : MonoBehaviour, IInputtableComponent
    {
        public ProcessInputHandler ProcessInput { get; set; }

        public bool IsInputEnabled { get; set; }
    }
}
