/*
 * Shows the message log as a scrollable list. InitializeView groups consecutive commands by
 * speaker and instantiates one group view per run, stacked upward inside the scroll parent. It
 * then derives the scroll range and the scrollbar thumb size and starts an input handler. Held
 * arrow keys set a scroll velocity that Update applies each frame, clamped to that range, and
 * Escape raises Cancelled.
 */
using HeavisideCreations;
using HeavisideCreations.Input;
using HeavisideCreations.UI;
using System;
using Fensalix.Talk.Model;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

using KeyCode = HeavisideCreations.Input.KeyCode;

namespace Fensalix.Talk.View
{
    internal sealed class MessageLogView : MonoBehaviourEx, IMessageLogView, IMessageLogInput
    {
        public IObservable<Unit> Cancelled => this.m_Cancelled;

        private Subject<Unit> m_Cancelled = new Subject<Unit>();

        private const float c_ScrollSensitivity = 360.0f;

        [SerializeField]
        private GameObject m_GroupPrefab;

        [SerializeField]
        private float m_GroupIntervalY;

        [SerializeField]
        private RectTransform m_ScrollParent;

        [SerializeField]
        private RectTransform m_ScrollBar;

        [SerializeField]
        private RectTransform m_ScrollBarThumb;

        private IControllableInputtable m_Inputtable;
        /// <summary>
        /// The anchored Y of the scroll parent at initialization, which is the upper end of the
        /// scroll range.
        /// </summary>
        private float m_ScrollParentOriginY;
        /// <summary>
        /// The lower end of the scroll range; it equals the origin when the content fits.
        /// </summary>
        private float m_ScrollOffsetMin;
        /// <summary>
        /// The current scroll velocity in units per second, set from input and applied in Update.
        /// </summary>
        private float m_ScrollVector;

        /// <summary>
        /// True only when the content is taller than the scroll parent. This also keeps the divisor
        /// in AddScrollOffset away from zero, because Update checks it first.
        /// </summary>
        public bool IsScrollable => this.m_ScrollOffsetMin < this.m_ScrollParentOriginY;

        public void InitializeView(IMessageLog messageLog)
        {
            var groups = new List<Group>();

            var lastPersonIndex = -1;
            Group currentGroup = null;
            foreach (var command in messageLog.Commands)
            {
                // A new group starts at the first command and whenever the speaker changes.
                // Speakers A, A, B, A give three groups: A with two commands, then B, then A.
                if (currentGroup == null || lastPersonIndex != command.PersonIndex)
                {
                    if (currentGroup != null)
                    {
                        groups.Add(currentGroup);
                    }
                    currentGroup = new Group();
                    currentGroup.PersonIndex = command.PersonIndex;
                    lastPersonIndex = command.PersonIndex;
                }
                currentGroup.Commands.Add(command);
            }
            if (currentGroup != null)
            {
                groups.Add(currentGroup);
            }
            // Reversed so the last group of the log is placed first, nearest y zero.
            groups.Reverse();

            this.m_ScrollParent.gameObject.GetComponent<IScrollViewHeadingFacilitator>();

            var y = 0.0f;
            foreach (var group in groups)
            {
                var groupView = UnityEngine.Object.Instantiate(this.m_GroupPrefab, this.m_ScrollParent).GetComponent<MessageLogGroupView>();
                groupView.InitializeView(group.PersonIndex, group.Commands);
                // y is advanced by the group's height before the group is placed. Heights of 100
                // and 150 with an interval of 20 place the groups at 100 and 270, and the total
                // after dropping the last interval is 270.
                y += groupView.RectTransform.sizeDelta.y;
                groupView.RectTransform.anchoredPosition = new Vector2(0.0f, y);
                y += this.m_GroupIntervalY;
            }
            y -= this.m_GroupIntervalY;

            this.m_ScrollParentOriginY = this.m_ScrollParent.anchoredPosition.y;
            // The range spans the overflow: 800 of content in a 500-tall parent gives a minimum of
            // origin minus 300, and content that fits gives no range.
            this.m_ScrollOffsetMin = (this.m_ScrollParentOriginY - Mathf.Max(0.0f, y - this.m_ScrollParent.sizeDelta.y));

            if (y > this.m_ScrollParent.sizeDelta.y)
            {
                // The thumb height is the bar height times the visible fraction, so a 400-tall bar
                // showing 500 of 800 gets a 250-tall thumb.
                this.m_ScrollBarThumb.sizeDelta = new Vector2(this.m_ScrollBarThumb.sizeDelta.x,
                    this.m_ScrollBar.sizeDelta.y * (this.m_ScrollParent.sizeDelta.y / y));
            }
            else
            {
                this.m_ScrollBar.gameObject.SetActive(false);
                this.m_ScrollBarThumb.gameObject.SetActive(false);
            }

            // Through AddTo, the input handler is disposed with this component.
            this.m_Inputtable = InputtableFactory.CreateInputtable(40, 40, this.ProcessInput)
                .AddTo(this);
            this.m_Inputtable.IsInputEnabled = true;
        }

        private void AddScrollOffset(float value)
        {
            // Clamped into the scroll range. Then t runs from 0 at the origin to 1 at the minimum
            // and moves the thumb over the bar's free length.
            var offsetY = Mathf.Clamp(this.m_ScrollParent.anchoredPosition.y + value,
                this.m_ScrollOffsetMin, this.m_ScrollParentOriginY);
            this.m_ScrollParent.anchoredPosition = new Vector2(0.0f, offsetY);
            var t = (this.m_ScrollParentOriginY - offsetY) / (this.m_ScrollParentOriginY - this.m_ScrollOffsetMin);
            this.m_ScrollBarThumb.anchoredPosition = new Vector2(0.0f, (this.m_ScrollBar.sizeDelta.y - this.m_ScrollBarThumb.sizeDelta.y) * t);
        }

        void Update()
        {
            if (this.m_ScrollVector != 0.0f && this.IsScrollable)
            {
                // Scaled by frame time, so held arrows move 360 units per second whatever the
                // frame rate.
                this.AddScrollOffset(this.m_ScrollVector * UnityEngine.Time.deltaTime);
            }
        }

        private bool ProcessInput(IDeviceInput input, double deltaSeconds, double mouseDeltaSeconds)
        {
            // Escape is checked first and returns true; all other input returns false.
            if (input.IsKeyTriggered(KeyCode.Escape))
            {
                this.m_Cancelled.OnNext(default(Unit));
                return true;
            }

            if (this.IsScrollable)
            {
                // Up takes precedence when both arrows are held, and releasing both stops the
                // scroll. When nothing can scroll the velocity is left as it is, and Update
                // ignores it.
                if (input.IsKeyPressing(KeyCode.UpArrow))
                {
                    this.m_ScrollVector = -c_ScrollSensitivity;
                }
                else if (input.IsKeyPressing(KeyCode.DownArrow))
                {
                    this.m_ScrollVector = c_ScrollSensitivity;
                }
                else
                {
                    this.m_ScrollVector = 0.0f;
                }
            }

            return false;
        }

        private class Group
        {
            public int PersonIndex { get; set; }

            public List<IMessageCommand> Commands { get; } = new List<IMessageCommand>();
        }
    }
}
