// Heaviside Creations のフレームワーク (HeavisideCreations.Input.InputtableFactory) と入力の配信のスタンドインです。
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HeavisideCreations.Input
{
    public static class InputtableFactory
    {
        private static readonly List<Inputtable> s_Inputtables = new();

        /// <summary>
        /// 入力を受けるものを作ります。
        /// </summary>
        /// <param name="layer">入力のレイヤー。大きいほど先に入力を受けます。</param>
        /// <param name="priority">同じレイヤーの中での優先度。大きいほど先に入力を受けます。</param>
        public static IControllableInputtable CreateInputtable(int layer, int priority, ProcessInputHandler processInput)
        {
            var inputtable = new Inputtable { Layer = layer, Priority = priority, ProcessInput = processInput };
            s_Inputtables.Add(inputtable);
            return inputtable;
        }

        /// <summary>
        /// 1フレーム分の入力を、有効な入力先へ優先度の高い順に、どれかが処理するまで渡します。
        /// </summary>
        public static void Dispatch(IDeviceInput input, double deltaSeconds)
        {
            var targets = s_Inputtables.Where(inputtable => inputtable.IsInputEnabled)
                .Select(inputtable => (inputtable.Layer, inputtable.Priority, inputtable.ProcessInput))
                .Concat(Object.FindObjectsOfType<IInputtableComponent>()
                    .Where(component => component.IsInputEnabled)
                    .Select(component => (0, 0, component.ProcessInput)))
                .OrderByDescending(target => target.Item1)
                .ThenByDescending(target => target.Item2)
                .ToArray();
            foreach (var target in targets)
            {
                if (target.Item3(input, deltaSeconds, deltaSeconds))
                {
                    return;
                }
            }
        }

        private sealed class Inputtable : IControllableInputtable
        {
            public int Layer { get; init; }

            public int Priority { get; init; }

            public ProcessInputHandler ProcessInput { get; init; }

            public bool IsInputEnabled { get; set; }

            public void Dispose()
            {
                s_Inputtables.Remove(this);
            }
        }
    }
}
