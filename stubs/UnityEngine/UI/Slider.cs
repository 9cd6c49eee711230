// Stand-in for the engine's UI: UnityEngine.UI.Slider, a value between a minimum and a maximum.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float mMinValue;

        private float mMaxValue = 1f;

        private bool mWholeNumbers;

        private float mValue;

        private SliderEvent mOnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return mOnValueChanged; }
            set { mOnValueChanged = value; }
        }

        /// <summary>Changing a bound clamps the value into the new range.</summary>
        public float minValue
        {
            get { return mMinValue; }
            set
            {
                mMinValue = value;
                Set(mValue);
            }
        }

        public float maxValue
        {
            get { return mMaxValue; }
            set
            {
                mMaxValue = value;
                Set(mValue);
            }
        }

        public bool wholeNumbers
        {
            get { return mWholeNumbers; }
            set
            {
                mWholeNumbers = value;
                Set(mValue);
            }
        }

        /// <summary>
        /// Kept between minValue and maxValue (rounded when wholeNumbers); onValueChanged runs when
        /// the kept value changes.
        /// </summary>
        public float value
        {
            get { return mValue; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float low = Mathf.Min(mMinValue, mMaxValue);
            float high = Mathf.Max(mMinValue, mMaxValue);
            float next = Mathf.Clamp(input, low, high);
            if (mWholeNumbers)
            {
                next = Mathf.Round(next);
            }
            if (mValue == next)
            {
                return;
            }
            mValue = next;
            mOnValueChanged.Invoke(next);
        }
    }
}
