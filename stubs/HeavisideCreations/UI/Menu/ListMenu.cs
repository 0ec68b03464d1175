// メニューのウィジェット (HeavisideCreations.UI.Menu) のスタンドインです。描画はせず、項目とカーソルを持ち、上下キーでカーソルを動かし、キー4で決定します。
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Input;
using UniRx;
using UnityEngine;

namespace HeavisideCreations.UI.Menu
{
    public sealed class ListMenu : MonoBehaviour
    {
        private readonly Subject<int> m_Decided = new();
        private IControllableInputtable m_Inputtable;

        public IObservable<int> Decided => this.m_Decided;

        public IReadOnlyList<string> Items { get; private set; }

        public int CursorIndex { get; private set; }

        public int DecidedIndex { get; private set; } = -1;

        /// <param name="isFocused">呼び出し側はいつも true を渡します。このスタンドインはこの値を使いません。</param>
        public void Enter(int index, bool isFocused, ListMenuArgs args, CancellationToken cancellationToken)
        {
            this.Items = args.Items;
            this.CursorIndex = index;
            this.m_Inputtable = InputtableFactory.CreateInputtable(20, 20, this.ProcessInput).AddTo(this);
            this.m_Inputtable.IsInputEnabled = true;
        }

        public UniTask Exit(CancellationToken cancellationToken)
        {
            this.m_Inputtable.Dispose();
            this.gameObject.SetActive(false);
            return UniTask.CompletedTask;
        }

        private bool ProcessInput(IDeviceInput input, double deltaSeconds, double mouseDeltaSeconds)
        {
            if (input.IsKeyTriggered(KeyCode.UpArrow) || input.IsKeyTriggered(KeyCode.DownArrow))
            {
                var step = input.IsKeyTriggered(KeyCode.UpArrow) ? -1 : 1;
                this.CursorIndex = Math.Clamp(this.CursorIndex + step, 0, this.Items.Count - 1);
                return true;
            }

            if (input.IsKeyTriggered(4))
            {
                this.DecidedIndex = this.CursorIndex;
                this.m_Decided.OnNext(this.CursorIndex);
                return true;
            }

            return false;
        }
    }
}
