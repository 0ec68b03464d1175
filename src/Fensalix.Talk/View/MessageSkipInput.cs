/*
 * Turns a key press into a Decided event for message skipping. Awake hands ProcessInput to the
 * IInputtableComponent on the same GameObject as its input callback, and each call checks whether
 * key number 4 was triggered. SetSkipEnabled switches that component's input on or off together
 * with the key help object.
 */
using System;
using HeavisideCreations;
using HeavisideCreations.Input;
using UniRx;
using UnityEngine;

namespace Fensalix.Talk.View.Internal
{
    internal sealed class MessageSkipInput : MonoBehaviourEx
    {
        public IObservable<Unit> Decided => m_Decided;
        private Subject<Unit> m_Decided = new Subject<Unit>();

        private IInputtableComponent m_InputtableComponent;

        [SerializeField]
        private GameObject m_KeyHelpObject = default;

        private void Awake()
        {
            // GetComponent needs an IInputtableComponent on this GameObject; without one the next
            // line throws.
            m_InputtableComponent = GetComponent<IInputtableComponent>();
            m_InputtableComponent.ProcessInput = ProcessInput;
        }

        private bool ProcessInput(IDeviceInput input, double deltaSeconds, double mouseDeltaSeconds)
        {
            // メッセージスキップに使うキー番号です。
            var skipKeyNo = 4;

            // キー入力
            if (input.IsKeyTriggered(skipKeyNo))
            {
                m_Decided.OnNext(default);
                // True is returned only when the skip key fired; any other input yields false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// スキップ操作の有効性を設定します。
        /// </summary>
        /// <param name="isEnabled">スキップ操作が有効な場合はtrue</param>
        public void SetSkipEnabled(bool isEnabled)
        {
            m_InputtableComponent.IsInputEnabled = isEnabled;
            m_KeyHelpObject.SetActive(isEnabled);
        }
    }
}
