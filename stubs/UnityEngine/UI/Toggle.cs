// Stand-in for the engine's UI: UnityEngine.UI.Toggle, an on/off control, alone or in a ToggleGroup.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool mIsOn;

        private ToggleGroup mGroup;

        private ToggleEvent mOnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return mOnValueChanged; }
            set { mOnValueChanged = value; }
        }

        /// <summary>The group this toggle belongs to; at most one toggle of a group is on.</summary>
        public ToggleGroup group
        {
            get { return mGroup; }
            set
            {
                if (mGroup != null)
                {
                    mGroup.UnregisterToggle(this);
                }
                mGroup = value;
                if (mGroup != null && IsActive())
                {
                    mGroup.RegisterToggle(this);
                    if (mIsOn)
                    {
                        mGroup.NotifyToggleOn(this);
                    }
                }
            }
        }

        /// <summary>
        /// Setting it runs onValueChanged when the value changes. In a group that does not allow
        /// all off, the last toggle on stays on; turning one on turns the others off.
        /// </summary>
        public bool isOn
        {
            get { return mIsOn; }
            set { Set(value); }
        }

        private void Set(bool value)
        {
            if (mIsOn == value)
            {
                return;
            }
            mIsOn = value;
            if (mGroup != null && mGroup.isActiveAndEnabled && IsActive())
            {
                if (mIsOn || (!mGroup.AnyTogglesOn() && !mGroup.allowSwitchOff))
                {
                    mIsOn = true;
                    mGroup.NotifyToggleOn(this);
                }
            }
            mOnValueChanged.Invoke(mIsOn);
        }

        private void InternalToggle()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (mGroup != null)
            {
                mGroup.RegisterToggle(this);
                if (mIsOn)
                {
                    mGroup.NotifyToggleOn(this);
                }
            }
        }

        protected override void OnDisable()
        {
            if (mGroup != null)
            {
                mGroup.UnregisterToggle(this);
            }
            base.OnDisable();
        }
    }
}
