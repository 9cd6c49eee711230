using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A button that tells a click from a long press: OnLongpress fires when the press has lasted
/// LongPressTime and then once a second while held, OnLongUp when a long press is let go, and
/// OnClick when a short press is.
/// </summary>
public class LongPressButton : UIBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float LongPressTime = 0.5f;

    public UnityEvent OnClick = new UnityEvent();
    public UnityEvent OnLongpress = new UnityEvent();
    public UnityEvent OnLongUp = new UnityEvent();

    private bool mIsPressing;
    private bool mIsLongPress;
    private float mPressTime;
    private float mNextCallTime;

    public void OnPointerDown(PointerEventData eventData)
    {
        mIsPressing = true;
        mIsLongPress = false;
        mPressTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!mIsPressing)
        {
            return;
        }
        mIsPressing = false;
        if (mIsLongPress)
        {
            OnLongUp.Invoke();
        }
        else
        {
            OnClick.Invoke();
        }
    }

    private void Update()
    {
        if (!mIsPressing)
        {
            return;
        }
        if (!mIsLongPress)
        {
            if (Time.time - mPressTime < LongPressTime)
            {
                return;
            }
            mIsLongPress = true;
            mNextCallTime = Time.time;
        }
        if (Time.time >= mNextCallTime)
        {
            mNextCallTime = Time.time + 1f;
            OnLongpress.Invoke();
        }
    }

    protected override void OnDisable()
    {
        mIsPressing = false;
        mIsLongPress = false;
    }
}
