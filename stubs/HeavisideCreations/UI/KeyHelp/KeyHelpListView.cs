// キーヘルプのウィジェットのスタンドインです。描画はせず、表示中の項目を持ちます。
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HeavisideCreations.UI.KeyHelp
{
    public sealed class KeyHelpListView : MonoBehaviour, IKeyHelpListView
    {
        public IReadOnlyList<IKeyHelpViewModel> Shown { get; private set; } = Array.Empty<IKeyHelpViewModel>();

        public void ShowKeyHelpList(IKeyHelpViewModel[] viewModels)
        {
            this.Shown = viewModels;
        }

        public void Hide()
        {
            this.Shown = Array.Empty<IKeyHelpViewModel>();
        }
    }
}
